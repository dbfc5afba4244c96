/*
 * Serializable numbers describing a pawn; Enemy reads startingHealth to seed its health.
 */
using System;

[Serializable]
public class PawnStats
{
    public float startingHealth;
    public float nextAttackTime;
    public float damage;
}
