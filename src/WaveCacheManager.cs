/*
 * Builds an endless stream of enemy waves from zig-zag patterns, each a comma-separated list of
 * difficulty levels with an HP coefficient. Awake spawns the whole first pattern at once. After
 * that, each OnStartWave spawns one random prefab for the next level, walks through the later
 * patterns and then repeats the last one. sumWave counts every spawned wave and, through
 * GetCurCoeff, selects the coefficient that scales enemy HP.
 */
using System;
using System.Collections.Generic;
using SolriMex.Extension;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using ZenveZa;
using UnityEngine;

public class WaveCacheManager : SerializedMonoBehaviour
{
    public LevelManager levelManager;

    public ZigZag[] zigZags;

    public GOContainer[] wavePrefabos;

    private int curZigZagIndex;
    private int curZigZagOffset;
    private int sumWave;
    /// <summary>
    /// Keyed by hardLevel; a repeated hardLevel in wavePrefabos makes Add throw in Awake.
    /// </summary>
    private Dictionary<int, GOContainer> difficultyToGOContainer = new Dictionary<int, GOContainer>();

    /// <summary>
    /// Original maxHP per enemy instance, recorded the first time that enemy initializes.
    /// </summary>
    private Dictionary<BaseEnemy, int> EnemyToDefaultHP = new Dictionary<BaseEnemy, int>();

    private void Tm_OnInitEnemy()
    {
        
    }

    private void Awake()
    {
        for (int i = 0; i < wavePrefabos.Length; i++)
        {
            this.difficultyToGOContainer.Add(wavePrefabos[i].hardLevel, wavePrefabos[i]);
        }


        string[] levels = this.zigZags[0].zigzag.Split(',');

        for (int i = 0; i < levels.Length; i++)
        {
            int level = Int32.Parse(levels[i]);

            GOContainer container = this.difficultyToGOContainer[level];

            int prefabIndex = UnityEngine.Random.Range(0, container.gos.Length);

            GameObject manager = GameObject.Instantiate(container.gos[prefabIndex], Vector3.zero, Quaternion.identity);

            manager.transform.parent = this.levelManager.transform;
        }

        levelManager.OnStartWave += OnStartWave;
        // Index 1 because Awake already used pattern 0; for example, "1,2,2" spawns three waves
        // and sets sumWave to 3.
        this.curZigZagIndex = 1;
        this.curZigZagOffset = 0;
        this.sumWave = this.zigZags[0].zigzag.Split(',').Length;
    }

    public void OnStartWave(int waveIndex)
    {
        this.curZigZagIndex %=zigZags.Length;
        int level = Int32.Parse(zigZags[curZigZagIndex].zigzag.Split(',')[curZigZagOffset]);
        GOContainer container = this.difficultyToGOContainer[level];
        int prefabIndex = UnityEngine.Random.Range(0, container.gos.Length);
        GameObject manager = GameObject.Instantiate(container.gos[prefabIndex], Vector3.zero, Quaternion.identity);
        AddWave(manager);

        WaveManager waveManager = manager.GetComponent<WaveManager>();

        foreach (var item in waveManager.mTM)
        {
            item.OnInitEnemy += OnInitEnemy;
        }

    }

    public void OnInitEnemy(BaseEnemy enemy)
    {
        int defaultHP;
        // Scaling always starts from the cached original HP, so repeated initialization does not
        // compound. A default of 100 with coeff 1.5 gives 150 every time; the int cast truncates,
        // so 33 gives 49.
        if (EnemyToDefaultHP.TryGetValue(enemy, out defaultHP))
        {
            enemy.maxHP = (int)(defaultHP * this.GetCurCoeff());
        }
        else
        {
            this.EnemyToDefaultHP.Add(enemy, enemy.maxHP);
            enemy.maxHP = (int)(enemy.maxHP * this.GetCurCoeff());
        }
        enemy.currentHP = enemy.maxHP;
    }

    public void AddWave(GameObject go)
    { 
        WaveManager waveManager = go.GetComponent<WaveManager>();
        this.levelManager.AddWave(waveManager);

        this.sumWave++;
        this.curZigZagOffset++;
        // With pattern lengths 3 and 2, the second pattern's two offsets are used first. The index
        // then moves past the end, and the clamp below pins it to the last pattern at offset 0, so
        // that pattern repeats.
        if (this.curZigZagOffset == this.zigZags[this.curZigZagIndex].zigzag.Split(',').Length)
        {
            this.curZigZagIndex++;
            this.curZigZagOffset = 0;
        }

        if (this.curZigZagIndex == this.zigZags.Length)
        {
            this.curZigZagIndex = this.zigZags.Length - 1;
            this.curZigZagOffset = 0 ;
        }

        Debug.Log("curZigZagIndex: " + curZigZagIndex);
        Debug.Log("curZigZagOffset: " + curZigZagOffset);
    }

    /// <summary>
    /// Finds the first pattern whose running total of lengths reaches sumWave. With lengths 3 and
    /// 2, sumWave 3 stops after one pattern and returns pattern 0's coeff. sumWave 4 adds both
    /// lengths for a total of 5 and returns pattern 1's coeff. Any larger count also ends at the
    /// last pattern.
    /// </summary>
    private float GetCurCoeff()
    {
         int zigZagCount = 0;
        for (int waveCount = 0; waveCount < this.sumWave && zigZagCount < this.zigZags.Length; zigZagCount++)
        {
            waveCount += this.zigZags[zigZagCount].zigzag.Split(',').Length;
        }
        if (zigZagCount >= zigZags.Length)
        {
            zigZagCount = zigZags.Length;
        }
        Debug.Log("K: " + zigZagCount);
        return this.zigZags[zigZagCount - 1].coeff;
    }
}

[System.Serializable]
public class GOContainer
{
    public int hardLevel;
    public GameObject[] gos;
}

[Serializable]
public class ZigZag
{
    public string zigzag;
    public float coeff;
}
