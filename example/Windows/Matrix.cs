/*
 * Builds the Matrix window: a level scaled fivefold in x and y carries a MatrixController, which
 * gets an Aligner child and a Char prefab drawn in MatrixFont.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Matrix: MatrixController on the level (child 0), scaled so the columns' speed is playable.</summary>
    static void Matrix()
    {
        GameObject window = Window("Matrix");
        GameObject level = Obj("MatrixLevel", window.transform, "Matrix");
        level.transform.localScale = new Vector3(5, 5, 1);
        MatrixController matrix = level.AddComponent<MatrixController>();
        matrix.AlignerY = Obj("Aligner", level.transform);
        matrix.charpref = Prefab("Char");
        matrix.charpref.AddComponent<TextMesh>().font = Resources.Load<Font>("MatrixFont");
        // Gravity scale 0 keeps each character's body from falling.
        matrix.charpref.AddComponent<Rigidbody2D>().gravityScale = 0;
        StartButton(window);
    }
}
