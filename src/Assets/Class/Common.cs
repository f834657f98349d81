/*
 * Shared constants with no logic: speed and upgrade coefficients, a maximum upgrade count of 3,
 * leaderboard identifiers for distance, score, maximum high-speed time and opposite distance, and
 * store links for rating the game and for its full version.
 */
using UnityEngine;

public class Common
{
    ////////////////////////////////////////////////////////////
    ////////////////////////// CONSTS
    ////////////////////////////////////////////////////////////
    public const float cCoeficienteVelocidad = 2;
    public const float cCoeficienteUpgrade = 0.05f;
    public const int cMaxUpgrade = 3;

    public const string IDLeaderBoardDistance = "YOUR_LEADERBOARD_ID_DISTANCE";
    public const string IDLeaderBoardScore = "YOUR_LEADERBOARD_ID_SCORE";
    public const string IDLeaderBoardMaxHighSpeedTime = "YOUR_LEADERBOARD_ID_MAX_HIGH_SPEED_TIME";
    public const string IDLeaderBoardOppositeDistance = "YOUR_LEADERBOARD_ID_OPPOSITE_DISTANCE";

    public const string urlRate = "https://play.google.com/store/apps/details?id=com.solvedex.racethetrafficmoto";
    public const string urlFullVersion = "https://play.google.com/store/apps/details?id=com.solvedex.racethetrafficmotofull";
}
