  /// <summary>
  /// NormalType is 1, LevelModel 2, and a Chinese-named mode 3; no member is 0.
  /// </summary>
  public enum GameModel
  {
      NormalType = 1,
      LevelModel =2,
      活动=3
  }
