/*
 * A Dropdown that recolours the graphics in m_SubGraphic only while its transition is ColorTint,
 * and only on a selection-state change. Selected uses the select colour; every other state,
 * highlighted and pressed included, uses the normal colour.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class SolvotixUIDropdown : Dropdown
{
    public List<SelectColor> m_SubGraphic = new List<SelectColor>();
    SelectionState _current;

    private void Update()
    {
        if (transition == Transition.ColorTint && _current != currentSelectionState)
        {
            _current = currentSelectionState;
            ChangeColor();
        }
    }

    void ChangeColor()
    {
        for (int i = 0; i < m_SubGraphic.Count; i++)
        {
            if (_current == SelectionState.Selected)
            {
                m_SubGraphic[i].m_target.color = m_SubGraphic[i].m_selectColor;
            }
            else
            {
                m_SubGraphic[i].m_target.color = m_SubGraphic[i].m_normalColor;
            }
        }
    }
}
