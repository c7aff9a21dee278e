/*
 * A Toggle that recolours m_SubGraphic whenever its selection state or isOn changes, and that can
 * be dimmed. While dimmed, clicks don't toggle and instead run a stored callback, and goDimmed
 * shows as the overlay. Turning dimming on also forces the toggle off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SolvotixUIToggle : Toggle
{
    public SolvotixUIText m_tx;

    public List<SelectColor> m_SubGraphic = new List<SelectColor>();
    SelectionState _current;
    bool _currentIsOn;

    [HideInInspector]
    public bool isDimmed = false;
    public GameObject goDimmed;

    private Action dimmedEvent = null;

    void Update()
    {
        // Watching isOn as well means a value change made from code or by a group also recolours,
        // even when the selection state stays the same.
        if (_current != currentSelectionState || _currentIsOn != isOn)
        {
            _current = currentSelectionState;
            _currentIsOn = isOn;
            ChangeColor();
        }
    }

    public void ChangeColor()
    {
        for (int i = 0; i < m_SubGraphic.Count; i++)
        {
            // An on toggle always shows the select colour, overriding the highlight and press
            // colours.
            if (_current == SelectionState.Selected || isOn)
            {
                m_SubGraphic[i].m_target.color = m_SubGraphic[i].m_selectColor;
            }
            else if (_current == SelectionState.Highlighted)
            {
                m_SubGraphic[i].m_target.color = m_SubGraphic[i].m_highlightColor;
            }
            else if (_current == SelectionState.Pressed)
            {
                m_SubGraphic[i].m_target.color = m_SubGraphic[i].m_pressColor;
            }
            else
            {
                m_SubGraphic[i].m_target.color = m_SubGraphic[i].m_normalColor;
            }
        }
    }

    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if(!isDimmed )
        {
            base.OnPointerClick(eventData);
        }
        else
        {
            DimmedEvent();
        }
    }

    public bool GetDimmed()
    {
        return isDimmed;
    }

    public void SetDimmed(bool _active,Action ev)
    {
        isDimmed = _active;

        if( _active && isOn)
        {
            isOn = false;
        }

        if(goDimmed != null)
        {
            goDimmed.SetActive(isDimmed);
        }

        // Only the first non-null callback sticks, and later calls cannot replace it; a null ev
        // leaves the slot open for a later call.
        if(dimmedEvent == null)
        {
            dimmedEvent = ev; 
        }
    }

    public void DimmedEvent()
    {
        dimmedEvent?.Invoke();
    }
}
