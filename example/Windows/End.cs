using UnityEngine;

public static partial class Scenes
{
    /// <summary>The ending: no icon, the last story part opens it; closed in the scene, as opening it starts the blur.
    /// The camera's Idle clip holds it at its place.</summary>
    static void End()
    {
        GameObject window = Window("End", false);
        EndScript end = window.AddComponent<EndScript>();
        window.AddComponent<Animator>().AddState("Open", null, new StartBlur());
        end.CamAnim = Camera.main.gameObject.AddComponent<Animator>()
            .AddState("Idle", "Disable").Holds(new Vector3(0, 0, -10)).AddState("EndBlur", "End", new Disable(), new DisableAnimator());
        end.BackAnim = Obj("EndBackdrop", canvas).AddComponent<Animator>().AddState("Still", "Stop").AddState("Moving", "Start");
        window.SetActive(false);
    }
}
