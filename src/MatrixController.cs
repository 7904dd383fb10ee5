/*
 * Builds a vertical scrolling column of TextMesh characters for each letter of keyword and has the
 * player stop the columns one at a time. Each column is columnSize characters tall. Exactly one
 * character, in a random row from 1 to 5, is the keyword letter coloured red. The other characters
 * are random picks from RandomChars. Rigidbody2D velocities move each column up or down at its own
 * random speed, and Update wraps characters that leave the band from -0.6 to 0.6. A touch succeeds
 * when the current column's red letter is near y = 0; the column then freezes and play moves to
 * the next column. A miss rebuilds every column, and finishing the last column rebuilds with a new
 * keyword and calls Mission.Next.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MatrixController : MonoBehaviour
{
    public GameObject charpref;
    public GameObject AlignerY;
    public string keyword;
    /// <summary>
    /// Index of the column the player must stop next; columns before it are solved and no longer
    /// move or wrap.
    /// </summary>
    int current = 0;
    /// <summary>
    /// Red character of the current column, used for the hit test and for the slow-down check.
    /// </summary>
    GameObject currentChar;

    /// <summary>
    /// Maps each column's character list to its vertical speed; Keys and Values are read by the
    /// same index i, so index i pairs keyword position i with its speed.
    /// </summary>
    Dictionary<List<GameObject>, float> columns = new Dictionary<List<GameObject>, float>();
    float charWidth = .18f;
    float charHeight = .2f;
    int columnSize = 6;
    string RandomChars = "abcdefghijklnopqrstuvxyz1234567890";
    bool Slow;
    bool SlowComplete;
    bool EnableDelay;

    /// <summary>
    /// The getter only reflects Task.inGame, and setting false does nothing. Setting true hands the
    /// task to Task and arms trigger, so the next unpaused in-game frame rebuilds the puzzle.
    /// </summary>
    bool pause
    {
        get => !Task.inGame;
        set
        {
            if (value)
            {
                Task.instance.ChangeTask(gameObject.tag, true);
                trigger = true;
            }
        }
    }
    /// <summary>
    /// Starts true so the first in-game frame builds and launches the columns.
    /// </summary>
    bool trigger = true;

    /// <summary>
    /// функция спавна буквы
    /// </summary>
    /// <param name="c">буква</param>
    /// <param name="i">i-я позиция</param>
    /// <param name="j">j-я позиция</param>
    GameObject Spawn(string c, int i, int j)
    {

        // Despite its name, this value is the local x, centred on the keyword. For a 5-letter
        // word, i = 0 gives -0.36 and i = 4 gives 0.36.
        float Ypos = -charWidth * (((keyword.Length - 1) / 2f)) + charWidth * i;
        // Local y of the row, from -0.45 at j = 0 up to 0.55 at j = 5.
        float Xpos = -.45f + j * charHeight;

        GameObject temp = Instantiate(charpref, new Vector3(0, 0, 0), Quaternion.identity, gameObject.transform);
        temp.GetComponent<TextMesh>().text = c;
        temp.GetComponent<Transform>().localPosition = new Vector3(Ypos, Xpos, -.1f);

        /// отключить фильтрацию текстуры
        temp.GetComponent<TextMesh>().font.material.mainTexture.filterMode = FilterMode.Point;

        return temp;
    }

    private void Start()
    {
        /// создание колонок
        keyword.ToList().ForEachWithIndex((c, i) =>
        {
            List<GameObject> temp = new List<GameObject>();

            // Integer Range excludes its upper bound, so the red letter lands in rows 1 to 5 and
            // never in row 0.
            int RandomR = Random.Range(1, columnSize);

            for (int j = 0; j < columnSize; j++)
            {
                if (j == RandomR)
                {
                    temp.Add(Spawn(c.ToString(), i, j));
                    // Red colour is the only marker that identifies the keyword letter later, so
                    // exactly one red character per column keeps the later Single() calls valid.
                    temp[j].GetComponent<TextMesh>().color = Color.red;
                }
                else
                {
                    temp.Add(Spawn(RandomChars[Random.Range(0, RandomChars.Length)].ToString(), i, j));
                }
            }

            // Speed magnitude is between 5 and 9, with a 50/50 chance of moving up or down.
            columns.Add(temp, Random.Range(0, 2) == 0 ? Random.Range(5f, 9f) : Random.Range(-9f, -5f));
        });

        // Puts the alignment marker on the first column, slightly in front of the characters (z
        // -0.2 vs -0.1).
        AlignerY.transform.localPosition = new Vector3(columns.First().Key.ToList().First().transform.localPosition.x, 0, -.2f);
    }

    private void Launch(float SpeedMultiplier)
    {
        columns.Keys.ToList().ForEachWithIndex((c, i) =>
        {
            // Columns before current keep zero velocity, so solved columns stay where they were
            // snapped.
            if (i >= current)
                c.ForEach(ch => ch.GetComponent<Rigidbody2D>().velocity = new Vector2(0, columns.Values.ToList()[i] * SpeedMultiplier));
        });

        currentChar = columns.Keys.ToList()[current].Where(c => c.GetComponent<TextMesh>().color == Color.red).Single();
    }

    private void Update()
    {
        if (Task.inGame)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                pause = true;
                columns.Keys.ToList().ForEachWithIndex((c, i) => { c.ForEach(ch => ch.GetComponent<Rigidbody2D>().velocity = Vector2.zero); });
            }

            // Because any pause sets trigger, resuming play always destroys and rebuilds the whole
            // puzzle from column 0.
            if (!pause && trigger)
            {
                trigger = false;
                columns.Keys.ToList().ForEach(c => { c.ForEach(ch => Destroy(ch)); });
                columns = new Dictionary<List<GameObject>, float>();
                current = 0;

                Start();
                Launch(1);
            }
        }

        if (!pause)
        {
            /// зацикливание колонок
            columns.Keys.ToList().ForEachWithIndex((c, i) =>
            {
                c.ForEachWithIndex((ch, j) =>
                {
                    if (i >= current)
                    {
                        // A character that falls below -0.6 is placed one charHeight above its
                        // list predecessor; for j = 0 that is the last, topmost entry. Six rows of
                        // 0.2 span the 1.2-unit band, so the spacing stays closed.
                        if (ch.transform.localPosition.y < -.6)
                        {
                            ch.transform.localPosition = new Vector3(ch.transform.localPosition.x, columns.Keys.ToList()[i].ToList()[j != 0 ? j - 1 : columnSize - 1].transform.localPosition.y + charHeight, -.1f);
                        }
                        // This is the mirror case for upward columns: the character is placed one
                        // charHeight below entry j + 1, wrapping to 0.
                        if (ch.transform.localPosition.y > .6)
                        {
                            ch.transform.localPosition = new Vector3(ch.transform.localPosition.x, columns.Keys.ToList()[i].ToList()[j != columnSize - 1 ? j + 1 : 0].transform.localPosition.y - charHeight, -.1f);
                        }
                    }
                });
            });

            /// отработка касания
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    /// Правильно ли нажата кнопка
                    currentChar = columns.Keys.ToList()[current].Where(c => c.GetComponent<TextMesh>().color == Color.red).Single();

                    // Hit window is asymmetric: y must be above -0.05 and below 0.06.
                    if (currentChar.transform.localPosition.y < .06f && currentChar.transform.localPosition.y > -.05f)
                    {
                        // Re-arms the slow-down so it can trigger again for the next column.
                        SlowComplete = false;

                        // The last letter was hit. OnEnable picks a new keyword before Start
                        // rebuilds, and the return skips the rest of this frame.
                        if (current == keyword.Length - 1)
                        {
                            pause = true;
                            columns.Keys.ToList().ForEach(c => { c.ForEach(ch => Destroy(ch)); });
                            columns = new Dictionary<List<GameObject>, float>();
                            current = 0;

                            OnEnable();

                            Start();
                            Mission.Next(gameObject.tag);
                            return;
                        }

                        currentChar.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        currentChar.transform.localPosition = new Vector3(currentChar.transform.localPosition.x, 0, -.1f);

                        // Non-red characters are only deactivated, not destroyed; they are
                        // destroyed at the next rebuild.
                        columns.Keys.ToList()[current].Where(c => c.GetComponent<TextMesh>().color != Color.red).ToList().ForEach(c => { c.SetActive(false); });
                        current++;

                        // After the increment this reads the next column, which exists because the
                        // last-column case has already returned.
                        AlignerY.transform.localPosition = new Vector3(columns.ToList()[current].Key.ToList().First().transform.localPosition.x, 0, -.2f);
                    }
                    else
                    {
                        /// если кнопка нажата не верно, резет
                        columns.Keys.ToList().ForEach(c => { c.ForEach(ch => Destroy(ch)); });
                        columns = new Dictionary<List<GameObject>, float>();
                        current = 0;
                        // A miss rebuilds with the same keyword, because OnEnable is not called
                        // here.
                        Start();
                        Launch(1);
                    }
                }

            }

            if (EnableDelay)
            {
                // When the delay plugin is on, columns run at half speed while the target letter
                // is within ±0.1 of centre. SlowComplete ensures Launch runs only once per entry
                // and once per exit.
                Slow = currentChar.transform.localPosition.y < .1f && currentChar.transform.localPosition.y > -.1f;
                if (Slow && !SlowComplete)
                {
                    Launch(.5f);
                    SlowComplete = true;
                }
                else if (!Slow && SlowComplete)
                {
                    Launch(1f);
                    SlowComplete = false;
                }
            }
        }
    }

    private void OnDisable()
    {
        columns.Keys.ToList().ForEachWithIndex((c, i) => { c.ForEach(ch => ch.GetComponent<Rigidbody2D>().velocity = Vector2.zero); });
    }

    /// считывание значения KeyWord за 1 раз
    private void OnEnable()
    {
        /// Случайное генерирование слова
        if (!Mission.GetParameter<string>(gameObject.tag, "keyword", ref keyword))
        {
            keyword = string.Empty;
            // The bound is re-rolled on every check, so the word always has at least 4 and at most
            // 9 characters.
            for (int i = 0; i < Random.Range(4, 10); i++)
            {
                keyword += RandomChars[Random.Range(0, RandomChars.Length)];
            }
        }

        StoreItem.GetPlugin("MatrixDelay", ref EnableDelay);
    }
}
