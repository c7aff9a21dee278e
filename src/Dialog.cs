/*
 * Base for the launcher's popup windows. It shows and hides its own GameObject and offers empty
 * virtual hooks (Awake, Initialize, Release, SetParam, Refresh) for subclasses to override. Each
 * frame it also drives keyboard navigation: OnEnable caches the current EventSystem, and Update
 * uses it to move the selection with Tab through the serialized object list in order. When that
 * list holds a single entry, Enter presses it. SetDescriptionButton ties an optional help button
 * to a URL looked up from the dialog's resource path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using uTools;

public class Dialog : MonoBehaviour
{
    #region [ sub class ]

    /// <summary>
    /// Empty base for per-dialog arguments; subclasses derive from it and their SetParam casts it
    /// back to the concrete type.
    /// </summary>
    public class Param
    {
    }
    #endregion

    #region [ public variable ]

    public UI_TYPE m_UIType;
    public bool m_bOpenIgonore;
    #endregion

    #region [ inspector variable ]

    [SerializeField]
    protected List<GameObject> _tabMoveObjList = new List<GameObject>();
    [SerializeField]
    private SolvotixUIButton m_btnDescription;
    #endregion

    EventSystem system;

    #region [ Message ]

    protected virtual void Awake()
    {

    }

    public virtual void Release()
    {

    }

    public virtual void Initialize()
    {
    }

    protected virtual void OnEnable()
    {
        // Cached here because Update needs it for Tab navigation; if no EventSystem exists when
        // the dialog is enabled, this stays null and navigation is skipped.
        system = EventSystem.current;
    }

    protected virtual void OnDisable()
    {
    }
    #endregion


    #region [ Method ] 

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void SetParam(Param _param)
    {
    }

    public virtual void Refresh()
    { 
    }

    public void SetDescriptionButton(string strUIPath)
    {
        if (m_btnDescription == null)
        {
            return;
        }

        // Takes the segment after the first '/', so "UI/DlgModify" gives "DlgModify"; a path
        // without '/' throws IndexOutOfRangeException.
        string strFileName = strUIPath.Split('/')[1];
        string url = NetworkManager.Instance.GetHelpURL(strFileName);

        // An empty or null URL hides the button instead of leaving it without an action.
        if (!string.IsNullOrEmpty(url))
        {
            m_btnDescription.gameObject.SetActive(true);
            m_btnDescription.onClick.AddListener(() => { Application.OpenURL(url); });
        }
        else
        {
            m_btnDescription.gameObject.SetActive(false);
        }
    }

    protected virtual void Update()
    {
        // A single-entry list acts as the default action: Return or keypad Enter clicks it, so
        // that entry must carry a SolvotixUIButton.
        if (_tabMoveObjList.Count == 1)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                _tabMoveObjList[0].GetComponent<SolvotixUIButton>().onClick.Invoke();
            }
        }

        // Tab moves focus only from an object that is already selected, is a Selectable and
        // appears in the list.
        if (system == null || system.currentSelectedGameObject == null || !Input.GetKeyDown(KeyCode.Tab))
            return;

        if (system.currentSelectedGameObject.GetComponent<Selectable>() == null)
            return;

        int curIdx = _tabMoveObjList.FindIndex(x => x == system.currentSelectedGameObject);
        if (curIdx == -1)
            return;

        int nextIdx = 0;
        // Steps forward with wrap-around and skips inactive entries: with 3 entries and the
        // current one at index 2, index 0 is tried next, then 1 if 0 is inactive.
        while (true)
        {
            nextIdx = curIdx + 1 == _tabMoveObjList.Count ? 0 : curIdx + 1;

            if (_tabMoveObjList[nextIdx].activeInHierarchy)
                break;

            curIdx = nextIdx;
        }

        var input = _tabMoveObjList[nextIdx].GetComponent<SolvotixUIInputField>();
        var btn = _tabMoveObjList[nextIdx].GetComponent<SolvotixUIButton>();

        // An entry that has an input field gets the selection through it before any button is
        // considered.
        if (input != null)
        {
            system.SetSelectedGameObject(input.gameObject);
        }
        else
        {
            system.SetSelectedGameObject(btn.gameObject);
        }
    }
    #endregion

    #region [ Button Events ]

    public virtual void OnClickClose()
    {
        gameObject.SetActive(false);
    }
    #endregion
    protected void OnMouseOver(bool isOver)
    {
    }
}
