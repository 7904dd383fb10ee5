/*
 * Builds the Cmd window: a mover with its finish point on the level, four direction icons in a
 * palette, and the scrolling holder where commands are placed. Each icon's UIControl handles its
 * click and its begin and end drag. OnBegin gets the holder and owns the Begin and Clear buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Cmd: the mover and its finish on the level (child 0), each with a coloured mark, the palette of command icons,
    /// the holder they are placed in, and OnBegin's Begin and Clear.</summary>
    static void Cmd()
    {
        GameObject window = Window("Cmd");
        GameObject level = Obj("CmdLevel", window.transform, "Cmd");
        CmdController mover = Obj("CmdMover", level.transform, "Cmd").AddComponent<CmdController>();
        mover.finish = Obj("CmdFinish", level.transform);
        mover.finish.transform.localPosition = new Vector3(0.2f, 0.1f, 0);
        // The mover shows a green "@" and the finish a red "F". As neither is white, Show prints
        // each with its colour and position.
        foreach (var (part, mark, color) in new[] { (mover.gameObject, "@", Color.green), (mover.finish, "F", Color.red) })
        {
            TextMesh sign = part.AddComponent<TextMesh>();
            sign.text = mark;
            sign.color = color;
        }
        StartButton(window);

        GameObject palette = Obj("CmdPalette", window.transform);
        ScrollRect scroll = Obj("CmdScroll", window.transform).AddComponent<ScrollRect>();
        GameObject holder = Obj("CmdHolder", scroll.transform);
        holder.AddComponent<CmdHolder>();
        holder.AddComponent<BoxCollider2D>();
        string[] names = { "Up", "Down", "Left", "Right" };
        for (int i = 0; i < names.Length; i++)
        {
            Button icon = Btn(names[i], palette.transform, names[i]);
            // The icons sit 100 units apart: Up at 0, Down at 100, Left at 200 and Right at 300.
            icon.transform.localPosition = new Vector3(100 * i, 0, 0);
            UIControl control = icon.gameObject.AddComponent<UIControl>();
            control.Holder = holder;
            control.scroll = scroll;
            On(icon, control, "Click");
            EventTrigger trigger = icon.gameObject.AddComponent<EventTrigger>();
            // Each icon's EventTrigger sends BeginDrag to dragBegin and EndDrag to dragEnd on the
            // same UIControl.
            foreach (var (type, method) in new[] { (EventTriggerType.BeginDrag, "dragBegin"), (EventTriggerType.EndDrag, "dragEnd") })
            {
                var entry = new EventTrigger.Entry { eventID = type };
                entry.callback.AddPersistentListener(control, method);
                trigger.triggers.Add(entry);
            }
        }
        OnBegin begin = Obj("OnBegin", window.transform).AddComponent<OnBegin>();
        begin.CommandHolder = holder;
        // Begin and Clear are persistent listeners on the OnBegin object.
        On(Btn("CmdBegin", begin.transform, "Begin"), begin, "Begin");
        On(Btn("CmdClear", begin.transform, "Clear"), begin, "Clear");
    }
}
