/*
 * Holds static state shared across scenes: the paused flag, the garage flag that makes the garage
 * open on the car view, and one analytics counter record for each level from 1 to 20.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTools
{
    public static bool paused;
    public static bool garage;
    public static Dictionary<int, LevelForAnalytics> LevelsForAnalytics = new Dictionary<int, LevelForAnalytics>
    {
        {1, new LevelForAnalytics(1)}, {2, new LevelForAnalytics(2)}, {3, new LevelForAnalytics(3)},
        {4, new LevelForAnalytics(4)}, {5, new LevelForAnalytics(5)}, {6, new LevelForAnalytics(6)},
        {7, new LevelForAnalytics(7)}, {8, new LevelForAnalytics(8)}, {9, new LevelForAnalytics(9)},
        {10, new LevelForAnalytics(10)}, {11, new LevelForAnalytics(11)}, {12, new LevelForAnalytics(12)},
        {13, new LevelForAnalytics(13)}, {14, new LevelForAnalytics(14)}, {15, new LevelForAnalytics(15)},
        {16, new LevelForAnalytics(16)}, {17, new LevelForAnalytics(17)}, {18, new LevelForAnalytics(18)},
        {19, new LevelForAnalytics(19)}, {20, new LevelForAnalytics(20)}
    };

    public static void LoadAnalyticsLevels()
    {
        // The keys are copied to a list first, because writing to the dictionary while enumerating
        // its own Keys would throw. Each struct is loaded as a copy and written back.
        foreach (int key in new List<int>(LevelsForAnalytics.Keys))
        {
            LevelForAnalytics level = LevelsForAnalytics[key];
            level.Load();
            LevelsForAnalytics[key] = level;
        }
    }

    public static void Log(object message)
    {
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
    }
}
