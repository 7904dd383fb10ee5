/*
 * Tracks pointer hover and passes clicks on the tile's collider to BattleHackContoller.instance.
 */
using UnityEngine;

public class TileControl : MonoBehaviour
{ 

    public bool mouseover;

    void OnMouseOver()
    {
        mouseover = true;
    }
    void OnMouseExit()
    {
        mouseover = false;
    }
    void OnMouseDown()
    {
        BattleHackContoller.instance.TileClick(gameObject);
    }
}
