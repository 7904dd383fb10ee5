/*
 * Builds the F3Code window: a level holding F3CodeController with three code texts, a scrolling
 * text view in its UI, and a COMPILE button that starts hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Type the code, then compile: its level (child 0) holds F3CodeController.</summary>
    static void F3Code()
    {
        GameObject window = Window("F3Code");
        GameObject level = Obj("F3CodeLevel", window.transform, "F3Code");
        F3CodeController f3 = level.AddComponent<F3CodeController>();
        f3.code = new List<TextAsset>();
        // Three assets are loaded, F3Code0, F3Code1 and F3Code2, in that order.
        for (int i = 0; i < 3; i++) f3.code.Add(Resources.Load<TextAsset>("F3Code" + i));
        f3.F3CodeUI = Obj("F3CodeUI", level.transform);
        f3.scroll = Obj("F3CodeScroll", f3.F3CodeUI.transform).AddComponent<ScrollRect>();
        f3.txt = Label("F3CodeText", f3.scroll.transform);
        f3.compileBtn = Btn("F3CodeCompile", level.transform, "COMPILE");
        f3.compileBtn.gameObject.SetActive(false);
        StartButton(window);
    }
}
