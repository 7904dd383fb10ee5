/*
 * Fills a grid of rows from the top down, placing obstacles in random cells until the requested
 * count is spent or the rows run out. It keeps every spawned obstacle in a list that other code
 * removes entries from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArcrackProceduralGeneration : MonoBehaviour
{
    public GameObject Obstacle;

    float x = -0.885f;
    float y = 0.5f;

    public List<GameObject> Obstacles;
    private void Awake()
    {
        Obstacles = new List<GameObject>();
    }

    public void RegenerateObstacles(int ammount)
    {
        x = -0.885f;
        y = 0.5f;

        Obstacles.ForEach((A)=> { Destroy(A); });
        Obstacles.Clear();

        while (true)
        {
            x += 0.15f;

            // Convert.ToByte rounds the value in [1,2] to 1 or 2, so roughly half of all cells get
            // an obstacle.
            byte next = Convert.ToByte(UnityEngine.Random.Range(1f, 2f));
            if (next == 1 && ammount > 0)
            {
                GameObject inst = Instantiate(Obstacle, transform);
                inst.GetComponent<SpriteRenderer>().color = UnityEngine.Random.ColorHSV();
                inst.transform.localPosition = new Vector3(x, y, -0.1f);
                Obstacles.Add(inst);
                ammount--;
            }

            // The wrap check comes after a cell is placed, so each row runs from x -0.735 to
            // 0.765; y then drops by 0.08 per row, giving seven rows from 0.5 down to 0.02.
            if (x >= 0.735f)
            {
                x = -0.885f;
                y -= 0.08f;
            }

            if (y < 0)
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
