/*
 * Each member is its own bit, so several match types can combine into one flags value.
 */
using System;

[Flags]
public enum MatchType
{
    LastManStanding = 1 << 0,
    ScoreAttack = 1 << 1,
    HeartThrob = 1 << 2,
    BombAttack = 1 << 3,
    HeartDrop = 1 << 4,
    KingOfTheHill = 1 << 5,
    Gladiator = 1 << 6,
    UFO = 1 << 7,
    Ball = 1 << 8
}
