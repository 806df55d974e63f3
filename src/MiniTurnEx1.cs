/*
 * Inspector data for one enemy group: spawn count, movement speed and base HP.
 */
using System;
using UnityEngine;
using ZenveZa;

[Serializable]
public class MiniTurnEx1 : MiniTurn
{
    [Tooltip("Số lượng enemy được sinh ra")]
    public int number;
    public ParamTurnEx1 ParamEx1;
}

[Serializable]
public class ParamTurnEx1
{
    public float speedTurn = 4f;
    public int hpTurn = 4;
}
