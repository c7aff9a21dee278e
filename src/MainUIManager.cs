/*
 * Finds dialogs in m_ListDialog by their UI_TYPE and opens, closes, refreshes or passes parameters
 * to them. Every public call does a fresh linear search of that list. A type with no dialog is
 * silently ignored, and when a type appears twice only the first entry is ever reached.
 * ScreenResolution pushes one reference resolution into every dialog's CanvasScaler and into
 * ApiConnect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainUIManager : Single.MonoSingleton<MainUIManager>
{
    public List<Dialog> m_ListDialog = new List<Dialog>();
    Dialog m_CurOPenUI;
    public UI_VIEW uI_VIEW = UI_VIEW.Expansion;
    public CanvasScaler ApiConnect;
    /// <summary>
    /// Parameters come height first, but the vector is built width first: ScreenResolution(1080,
    /// 1920) gives every scaler (1920, 1080). Dialogs without a CanvasScaler are skipped, while
    /// ApiConnect is written unconditionally and must be assigned.
    /// </summary>
    public void ScreenResolution(int Height,int Width)
    {
        foreach (Dialog dialog in m_ListDialog)
        {
            CanvasScaler canvasScaler = dialog.GetComponent<CanvasScaler>();
            if (canvasScaler != null)
            {
                canvasScaler.referenceResolution = new Vector2(Width, Height);
            }
        }
        ApiConnect.referenceResolution = new Vector2(Width, Height);
    }
    public bool UIOpenChecked(UI_TYPE uI_TYPE)
    {
        Dialog dialog = m_ListDialog.Find(delegate (Dialog X) {

            return X.m_UIType == uI_TYPE;
        });

        if (dialog == null)
            return false;

        return dialog.gameObject.activeSelf;
    }

    public void  UIOpen(UI_TYPE uI_TYPE,Dialog.Param param=null)
    {
        Dialog dialog = m_ListDialog.Find(delegate (Dialog X)
        {
            return X.m_UIType == uI_TYPE;
        });

        if (dialog == null)
            return;

        // The order is open, then initialize, then apply param; param is null when the caller
        // passes none.
        dialog.Open();
        dialog.Initialize();
        dialog.SetParam(param);
        m_CurOPenUI = dialog;
        
        
        // Only MAIN and SIMULATOR move m_rtMSC; every other type leaves it where it was.
        if(m_rtMSC != null)
        {
            if(uI_TYPE== UI_TYPE.MAIN)
            {
                m_rtMSC.anchoredPosition = new Vector2(109, -58);
            }
            else if(uI_TYPE == UI_TYPE.SIMULATOR)
            {
                m_rtMSC.anchoredPosition = new Vector2(123, -105);
            }
        }
        

    }

    public RectTransform m_rtMSC;

    public void UIClose(UI_TYPE uI_TYPE)
    {
        Dialog dialog = m_ListDialog.Find(delegate (Dialog X)
        {
            return X.m_UIType == uI_TYPE;
        });

        if (dialog == null)
            return;

        dialog.Release();
        dialog.OnClickClose();
    }
    public void UiRefresh(UI_TYPE uI_TYPE)
    {
        Dialog dialog = m_ListDialog.Find(delegate (Dialog X)
        {
            return X.m_UIType == uI_TYPE;
        });

        if (dialog == null)
            return;

        dialog.Refresh();
    }

    public void UiSetParam(UI_TYPE uI_TYPE, Dialog.Param param)
    {
        Dialog dialog = m_ListDialog.Find(delegate (Dialog X)
        {
            return X.m_UIType == uI_TYPE;
        });

        if (dialog == null)
            return;

        dialog.SetParam(param);
    }


    public void NoticeAlarm(string strNotice)
    {
        UIOpen(UI_TYPE.NOTICEALARM);
        // UIOpen has already applied a null param, so this second SetParam is the call that
        // delivers the notice text.
        UiSetParam(UI_TYPE.NOTICEALARM, new DlgNoticeAlarm.NoticeAlamParam(strNotice));
    }
}
