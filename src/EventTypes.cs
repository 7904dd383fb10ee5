/// <summary>
/// The kinds of part a story mission is made of; the story script names them as its element names.
/// </summary>
public enum EventTypes
{
    text,
    showOverlay,
    action,
    actions,
    otherEvent,
    changeTask,
    addtask,
    ach
}
