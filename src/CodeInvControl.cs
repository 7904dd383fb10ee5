/*
 * Runs a small shooter mini-game. The player object moves by joystick, aims toward the second
 * touch, and fires bullets. Enemies circle the holder origin and shoot at random intervals. Bullet
 * and Enemy wrappers register themselves in static lists, which Update, CodeInvOnTrigger and the
 * clean-up code all walk. HP is static: CollideWithPlayer lowers it and ResetHP restores it.
 * OnEnable builds a fresh wave through Clear, and starts enemy fire only while the game is not
 * paused.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CodeInvControl : MonoBehaviour
{
    /// <summary>
    /// Reads as the inverse of Task.inGame. Assigning true asks Task to change task for this
    /// object's tag; assigning false does nothing.
    /// </summary>
    private bool pause {
        get
        {
            return !Task.inGame;
        }
        set
        {
            if (value)
            {
                Task.instance.ChangeTask(gameObject.tag,true);
            }
        }
    }

    /// <summary>
    /// Shared by every instance. ResetHP sets it to 3 plus any store-plugin bonus.
    /// </summary>
    public static int HP = 3;
    public class Bullet
    {
        public Rigidbody2D rigidbody { get; private set; }
        /// <summary>
        /// Lets the spawning code set the velocity of the bullet it just constructed, so
        /// construction and that assignment must stay next to each other.
        /// </summary>
        public static Rigidbody2D lastRigidbody { get; private set; }
        public GameObject gameobject { get; private set; }
        public static List<Bullet> SpawnedBullets = new List<Bullet>();

        /// <summary>
        /// The prefab must carry a CodeInvOnTrigger, which is told which side fired it.
        /// </summary>
        public Bullet(GameObject go, bool isEnemy)
        {
            gameobject = go;
            rigidbody = go.GetComponent<Rigidbody2D>();
            lastRigidbody = rigidbody;
            SpawnedBullets.Add(this);
            go.GetComponent<CodeInvOnTrigger>().isEnemy = isEnemy;
        }
        public void dest()
        {
            Destroy(gameobject);
            SpawnedBullets.Remove(this);
        }

        /// <summary>
        /// Does nothing if obj is not tracked. Single throws if the same object was registered
        /// twice.
        /// </summary>
        public static void destroy(GameObject obj)
        {
            if (SpawnedBullets.Exists(A => A.gameobject == obj))
            {
                SpawnedBullets.Where(A => A.gameobject == obj).Single().dest();
            }
        }
    }


    public class Enemy
    {
        public Rigidbody2D rigidbody { get; private set; }
        public GameObject gameobject { get; private set; }
        public static List<Enemy> SpawnedEnemies = new List<Enemy>();

        public float timeCounter;

        public float FixedRandomRadius { get; private set; }
        public float FixedRandomSpeed { get; private set; }

        public Enemy(GameObject go)
        {
            gameobject = go;
            rigidbody = go.GetComponent<Rigidbody2D>();
            SpawnedEnemies.Add(this);
            FixedRandomRadius = UnityEngine.Random.Range(0.2f, 0.55f);
            // Chooses a direction with even odds, since integer Range(0,2) yields 0 or 1. It then
            // picks a magnitude between 0.5 and 1.5, so angular speed never falls within 0.5 of
            // zero.
            FixedRandomSpeed = UnityEngine.Random.Range(0, 2) == 0 ? UnityEngine.Random.Range(0.5f, 1.5f) : UnityEngine.Random.Range(-1.5f, -0.5f);
        }

        public void dest()
        {
            SpawnedEnemies.Remove(this);
            Destroy(gameobject);
        }

        public static void destroy(GameObject obj)
        {
            if (SpawnedEnemies.Exists(A => A.gameobject == obj))
            {
                SpawnedEnemies.Where(A => A.gameobject == obj).Single().dest();
            }
        }
    }

    

    public UnityEngine.UI.Text HPIndicatior;

    public GameObject CodeInvUI;
    public Joystick joystick;
    public Transform bulletHolder;
    public Transform enemyHolder;
    public GameObject BulletPrefab;
    public GameObject EnemyPrefab;
    public static GameObject instance;


    public float BulletSpeeed = 1.0f;
    public float PlayerSpeed = 3f;
    public int EnemyCount = 5;

    

    public static void CollideWithPlayer()
    {
        HP--;
    }

    void Start()
    {
        instance = gameObject;
    }

    private Vector2 mainTouchPosition = Vector2.zero;

    void Clear()
    {
        // Destroys the tracked objects before emptying the lists, then re-centres the player and
        // spawns EnemyCount enemies, which register themselves.
        Enemy.SpawnedEnemies.ForEach(A => { Destroy(A.gameobject); });
        Bullet.SpawnedBullets.ForEach(A => { Destroy(A.gameobject); });
        Enemy.SpawnedEnemies.Clear();
        Bullet.SpawnedBullets.Clear();
        transform.localPosition = new Vector3(0, 0, -0.2f);

        for (int i = 0; i < EnemyCount; i++)
        {
            GameObject go = Instantiate(EnemyPrefab, enemyHolder, false);
            new Enemy(go);
        }
    }
    /// <summary>
    /// Each chain waits 1.5 to 4 seconds, fires once along the enemy's -right, and restarts itself.
    /// It ends once the enemy is destroyed, because a destroyed GameObject compares equal to null.
    /// </summary>
    IEnumerator randomShoot(GameObject Enemy)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 4.0f));
        if (Enemy != null)
        {
            GameObject go = Instantiate(BulletPrefab, bulletHolder, false);
            go.transform.localPosition = Enemy.transform.localPosition;
            go.transform.localRotation = Enemy.transform.localRotation * Quaternion.Euler(new Vector3(0, 0, 90));
            new Bullet(go, true);
            Bullet.lastRigidbody.velocity = -Enemy.transform.right * BulletSpeeed;
            StartCoroutine(randomShoot(Enemy));
        }
    }

    void Update()
    {
        if (!pause)
        {
            Enemy.SpawnedEnemies.ForEach(A =>
            {
                // The counter advances inside the Cos argument, so Sin reads the updated value.
                // For example, a radius of 0.4 with the counter at 0 places the enemy at (0.4, 0).
                A.gameobject.transform.localPosition = new Vector2(Mathf.Cos(A.timeCounter += Time.deltaTime * A.FixedRandomSpeed), Mathf.Sin(A.timeCounter)) * A.FixedRandomRadius;
            });
            Enemy.SpawnedEnemies.ForEach(A =>
            {
                // The angle points from the player toward the enemy, so the enemy's -right faces
                // the player, which is where randomShoot fires.
                A.gameobject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, AngleBetweenTwoPoints(A.gameobject.transform.localPosition, transform.localPosition)));
            });

            Vector2 screenPoint = Camera.main.WorldToViewportPoint(transform.position);
            // Only a second touch steers aim. With fewer touches the last stored position is kept;
            // it starts at screen (0,0).
            if (Input.touchCount > 1)
            {
                mainTouchPosition = Input.touches[1].position;
            }

            Vector2 offset = Camera.main.ScreenToViewportPoint(mainTouchPosition);
            // Gives the direction from the touch to the player, so -right faces the touch and
            // bullets travel toward it.
            float theta = AngleBetweenTwoPoints(screenPoint, offset);

            transform.rotation = Quaternion.Euler(new Vector3(0, 0, theta));

            transform.localPosition += new Vector3(joystick.Horizontal * Time.deltaTime, joystick.Vertical * Time.deltaTime) * PlayerSpeed;

            // Fires when a second touch begins or the left mouse button is pressed. The spawn is
            // nudged 0.07 units along the firing direction.
            if ((Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
            {
                GameObject go = Instantiate(BulletPrefab, bulletHolder, false);
                go.transform.localPosition = transform.localPosition - transform.right * 0.07f;
                go.transform.localRotation = transform.localRotation * Quaternion.Euler(new Vector3(0, 0, 90));
                new Bullet(go, false);
                Bullet.lastRigidbody.velocity = -transform.right * BulletSpeeed;
            }
            
            if (HP <= 0)
            {
                // Pausing first keeps OnEnable from starting the new enemies' shooting.
                pause = true;
                OnEnable();
                ResetHP();
            }
            // Clearing every enemy counts as a win: Mission advances before a paused wave is built
            // and HP is restored.
            if (Enemy.SpawnedEnemies.Count == 0)
            {
                
                Mission.Next(gameObject.tag);
                pause = true;
                OnEnable();
                ResetHP();
            }
            HPIndicatior.text = string.Format("HP: {0}",HP);
        }

        // Escape pauses, stops enemy fire and removes bullets. It iterates a copy because dest
        // removes entries from the list.
        if (Task.inGame && Input.GetKeyDown(KeyCode.Escape))
        {
            pause = true;
            StopAllCoroutines();
            Bullet.SpawnedBullets.ToList().ForEach(A => A.dest());
        }
        
    }
    /// <summary>
    /// Returns the angle in degrees of the vector from b to a, between -180 and 180. For example,
    /// a=(1,1) and b=(0,0) give 45.
    /// </summary>
    float AngleBetweenTwoPoints(Vector3 a, Vector3 b)
    {
        return Mathf.Atan2(a.y - b.y, a.x - b.x) * Mathf.Rad2Deg;
    }


    void OnEnable()
    {
        // Uses the mission parameter when present. Otherwise it picks 10 to 19, because integer
        // Range excludes its upper bound.
        if(!Mission.GetParameter(gameObject.tag,"EnemyCount",ref EnemyCount))
        {
            EnemyCount = UnityEngine.Random.Range(10, 20);
        }
        Clear();
        if (!pause)
        {
            Enemy.SpawnedEnemies.ForEach(A =>
            {
                StartCoroutine(randomShoot(A.gameobject));
            });
            CodeInvUI.SetActive(true);
            ResetHP();
        }
        
    }
    void ResetHP()
    {
        HP = 3;
        int ExtraHP = 0;
        if (StoreItem.GetPlugin("CodeInvHealth", ref ExtraHP)) HP += ExtraHP;
    }
    /// <summary>
    /// Hides the UI and removes the bullets. Enemies stay until the next Clear.
    /// </summary>
    void OnDisable()
    {
        
        CodeInvUI.SetActive(false);
        StopAllCoroutines();
        Bullet.SpawnedBullets.ToList().ForEach(A => A.dest());
    }
}
