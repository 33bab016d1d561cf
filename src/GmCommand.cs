/*
 * Draws a draggable IMGUI window that a four-finger touch shows or hides. Its rows work on player
 * data through DataManager.Player: they set a level value, credit gold, call AddProp with the
 * typed number, or close the database and delete its Dynamic.db file. Each text field keeps its
 * string in a field between frames. Every button writes its result into the log label at the
 * bottom.
 */
using System;
using System.IO;
using Framework.Tools;
using UnityEngine;
using WordTown.Manager;

public class GmCommand : MonoBehaviour
{
    public GUISkin guiSkin;

    private static readonly float contentWidth = 380f;
    private bool isShow;
    private bool isTouched;
    private Rect dragRect = new Rect(0, 0, contentWidth, 333);

    private string level = "40000";
    private string gold = "1000";
    private string prop = "10000";
    string log = string.Empty;

    private void Start()
    {
        // Keeps the panel alive across scene loads, so the touch gesture works in every scene.
        DontDestroyOnLoad(gameObject);
    }

    void OnGUI()
    {
        if (isShow)
        {
            GUI.skin = guiSkin;
            // GUI.Window returns the dragged rectangle each frame, and storing it back keeps the
            // window where it was moved.
            dragRect = GUI.Window(0, dragRect, InWindowId =>
            {
                // Only the top 48 pixels of the window act as the drag handle, which leaves the
                // controls below clickable.
                GUI.DragWindow(new Rect(0, 0, contentWidth, 48));
                GUILayout.BeginHorizontal();
                // Each row splits contentWidth into 35% label, 35% field, 5% gap and 20% button,
                // which is 95% in all, or 361 of the 380 pixels.
                GUILayout.Label("修改关卡：", GUILayout.Width(contentWidth * 0.35f));
                level = GUILayout.TextField(level, GUILayout.Width(contentWidth * 0.35f));
                GUILayout.Space(contentWidth * 0.05f);
                if (GUILayout.Button("Go", GUILayout.Width(contentWidth * 0.2f)) && !string.IsNullOrEmpty(level))
                {
                    DataManager.Player.OnSyncOne(1, Convert.ToInt32(level));
                    log = "修改成功。\n请重启游戏。";
                }
                GUILayout.EndHorizontal();
                GUILayout.Space(8f);
                GUILayout.BeginHorizontal();
                GUILayout.Label("修改金币：", GUILayout.Width(contentWidth * 0.35f));
                gold = GUILayout.TextField(gold, GUILayout.Width(contentWidth * 0.35f));
                GUILayout.Space(contentWidth * 0.05f);
                if (GUILayout.Button("Go", GUILayout.Width(contentWidth * 0.2f)) && !string.IsNullOrEmpty(gold))
                {
                    DataManager.Player.CreditBalance(Convert.ToInt32(gold), PropFrom.Shop);
                    log = "修改成功。";
                }
                GUILayout.EndHorizontal();
                GUILayout.Space(8f);
                GUILayout.BeginHorizontal();
                GUILayout.Label("增加道具：", GUILayout.Width(contentWidth * 0.35f));
                prop = GUILayout.TextField(prop, GUILayout.Width(contentWidth * 0.35f));
                GUILayout.Space(contentWidth * 0.05f);
                if (GUILayout.Button("Go", GUILayout.Width(contentWidth * 0.2f)) && !string.IsNullOrEmpty(prop))
                {
                    DataManager.Player.AddProp(Convert.ToInt32(prop), 1, PropFrom.Shop);
                    log = "修改成功。";
                }
                GUILayout.EndHorizontal();
                GUILayout.Space(8f);
                GUILayout.BeginHorizontal();
                GUILayout.Space(contentWidth * 0.05f);
                if (GUILayout.Button("清空数据", GUILayout.Width(contentWidth * 0.8f)) && !string.IsNullOrEmpty(level))
                {
                    // CloseDb is called before File.Delete, so the database is closed before its
                    // file is removed.
                    DataManager.Instance.CloseDb();
                    File.Delete(Application.persistentDataPath + "/Dynamic.db");
                    log = "修改成功。";
                }
                GUILayout.EndHorizontal();
                GUILayout.Space(8f);
                GUILayout.Label(log);
            }, string.Empty);
        }
    }

    private void Update()
    {
        // Toggles once when four fingers come down, not on every frame they are held.
        if (Input.touchCount > 3 && !isTouched)
        {
            isShow = !isShow;
        }
        // Storing this frame's state lets the test above fire only on the frame the touch count
        // rises past three.
        isTouched = Input.touchCount > 3;
    }
}
