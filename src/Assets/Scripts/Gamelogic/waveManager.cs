/*
 * runs the enemy waves: gameStart reads lane heights from the enemy grid, sets wave 1 and starts
 * waveLoop, which spawns each wave over waveLength, adds a boss every bossEvery waves, waits
 * bufferTime, then calls endOfWave and raises the stats. Update only advances phaseTime for the
 * progress bar; waveLoop resets it at each phase change, and gameEnd stops the loop and resets the
 * shared state, including the static waveNumber.
 */
using System.Collections;
using UnityEngine;

public class waveManager : MonoBehaviour
{
    public static int waveNumber; //当前第几波, 从1开始 (分数都乘以它)

    public GameObject[] enemy;
    public GameObject bossEnemy;

    public float waveAttack;
    public float waveHealth;

    public float baseAttack = 5f;
    public float baseHealth = 25f;
    public float attackGrowth = 0.08f; //每波增长
    public float healthGrowth = 0.12f;
    public float difficultyGrowth = 0.3f; //每级难度增长

    public float waveLength = 20f;
    public float bufferTime = 5f; //波与波之间的间隔
    public int enemiesPerWave = 8;
    public int bossEvery = 5;

    public float spawnX = 21f;
    public float[] laneY; //由敌方网格的行得出

    public int difficulty;
    public bool running;
    public bool isBuffer;
    public float phaseTime;

    gameManager gamemanager;
    uiManager ui;

    void Awake()
    {
        gamemanager = gameObject.GetComponent<gameManager>();
        ui = gameObject.GetComponent<uiManager>();
    }

    void Update()
    {
        if (running)
        {
            phaseTime += Time.deltaTime;
            ui.setProgressBar(getProgress(), isBuffer);
        }
    }

    public void gameStart(int difficulty)
    {
        this.difficulty = difficulty;
        gamemanager.theRedLine.restore();
        //敌人的行 = 敌方网格的行
        baseGrid[,] grids = gamemanager.enemyGrids;
        // one height per index of the grid's second dimension, taken from grids[0, j]; spawnEnemy
        // places each enemy at laneY[lane].
        laneY = new float[grids.GetLength(1)];
        for (int j = 0; j < laneY.Length; j++)
        {
            laneY[j] = grids[0, j].transform.position.y;
        }
        waveNumber = 1;
        calcWaveStats();
        ui.updateWaveInfo(this);
        running = true;
        StartCoroutine(waveLoop());
    }

    public void gameEnd()
    {
        StopAllCoroutines();
        running = false;
        isBuffer = false;
        phaseTime = 0;
        waveNumber = 0;
        // back to the unscaled base values, not the difficulty-scaled ones calcWaveStats gives.
        waveAttack = baseAttack;
        waveHealth = baseHealth;
    }

    public void calcWaveStats()
    {
        // difficulty 1 leaves stats unscaled; difficulty 3 on wave 3 gives 5 × 1.6 × 1.08² ≈ 9.33
        // attack and 25 × 1.6 × 1.12² ≈ 50.18 health.
        float difficultyMult = 1 + difficultyGrowth * (difficulty - 1);
        waveAttack = baseAttack * difficultyMult * Mathf.Pow(1 + attackGrowth, waveNumber - 1);
        waveHealth = baseHealth * difficultyMult * Mathf.Pow(1 + healthGrowth, waveNumber - 1);
    }

    public float getProgress()
    {
        if (isBuffer)
        {
            return phaseTime / bufferTime;
        }
        return phaseTime / waveLength;
    }

    IEnumerator waveLoop()
    {
        while (true)
        {
            isBuffer = false;
            phaseTime = 0;
            // integer Random.Range excludes the top, so wave 1 picks only enemy[0] and wave 3
            // picks from the first three; lanes are picked the same way.
            for (int i = 0; i < enemiesPerWave; i++)
            {
                //第n波可以出现前n种敌人
                spawnEnemy(enemy[Random.Range(0, Mathf.Min(enemy.Length, waveNumber))], Random.Range(0, laneY.Length));
                // with the defaults, 20 s over 8 enemies is one every 2.5 s, and the wait after
                // the last fills the wave's full length.
                yield return new WaitForSeconds(waveLength / enemiesPerWave);
            }
            // with the defaults this is waves 5, 10, 15, in the middle lane (lane 2 of 5).
            if (waveNumber % bossEvery == 0)
            {
                spawnEnemy(bossEnemy, laneY.Length / 2);
            }

            isBuffer = true;
            phaseTime = 0;
            yield return new WaitForSeconds(bufferTime);

            gamemanager.endOfWave();
            waveNumber++;
            calcWaveStats();
            ui.updateWaveInfo(this);
        }
    }

    public GameObject spawnEnemy(GameObject prefab, int lane)
    {
        // the stats are written onto the prefab's Enemy before Instantiate, so the clone copies
        // them with its other serialized fields.
        Enemy template = prefab.GetComponent<Enemy>();
        template.attack = waveAttack;
        template.health = waveHealth;
        template.giveSpoils = gamemanager.decideIfHasSpoil();
        template.rowAt = lane;
        return Instantiate(prefab, new Vector3(spawnX, laneY[lane], -0.3f), Quaternion.identity);
    }
}
