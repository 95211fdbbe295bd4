/*
 * Plain data row naming a special level, its unlock level, page type and random flag.
 */
using UnityEngine;

public class SpecialLevelConfig
{
    public int id;
    public int openLevelId;
    public int pageType;
    public bool isRandom;
}
