/*
 * A Button that recolours the extra graphics in m_SubGraphic whenever its selection state changes.
 * When set to SCALE it shrinks while pressed, and when set to SELECT it flips m_goSelect on each
 * click it takes. Update compares against the last state seen, so colours change only on transitions, not
 * every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SolvotixUIButton : Button
{
    public ACTION_TYPE ACTION_TYPE = ACTION_TYPE.SCALE;
    Vector3 pressBtn = new Vector3(0.9f, 0.9f, 1);
    Vector3 commonBtn = new Vector3(1, 1, 1);

    /// <summary>
    /// _current starts at SelectionState's default value, so a button that begins in Normal keeps
    /// its authored sub-graphic colours until the first state change.
    /// </summary>
    void Update()
    {
        if (_current != currentSelectionState)
        {
            _current = currentSelectionState;
            ChangeColor();
        }
    }

    void ChangeColor()
    {
        for (int i = 0; i < m_SubGraphic.Count; i++)
        {
            // Selected wins over Highlighted and Pressed; every other state, Disabled included,
            // falls through to the normal colour.
            if (_current == SelectionState.Selected)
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

    public List<SelectColor> m_SubGraphic = new List<SelectColor>();

    public string text
    {
        get
        {
            if (Buttontext != null)
                return Buttontext.text;

            return string.Empty;
        }
        set
        {
            if (Buttontext != null)
                Buttontext.text = value;
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        // Scale drops to 0.9 on x and y while the pointer is held and returns to 1 on release; z
        // always stays 1.
        if (ACTION_TYPE == ACTION_TYPE.SCALE)
            transform.localScale = pressBtn;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        if (ACTION_TYPE == ACTION_TYPE.SCALE)
            transform.localScale = commonBtn;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Clearing selection before the base click stops the Selected state, and its colours, from
        // taking over after a click.
        OnDeselect(eventData);
        base.OnPointerClick(eventData);

        if (ACTION_TYPE == ACTION_TYPE.SELECT && eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
        {
            if (m_goSelect != null)
            {
                m_goSelect.SetActive(!m_goSelect.activeSelf);
            }
        }
    }

    public bool isCheck;
    public SolvotixUIText Buttontext; //Button,Text 컴포넌트 사용으로 인하여 text custom coding
    public GameObject m_goSelect;
    public void OnPointer(bool On)
    {
        if (m_goSelect != null)
        {
            m_goSelect.SetActive(On);
        }
    }

    public override void OnSubmit(BaseEventData eventData)
    {
        OnDeselect(eventData);
        onClick.Invoke();
    }

    SelectionState _current;

}
