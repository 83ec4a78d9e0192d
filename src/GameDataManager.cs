/*
 * Holds the current hero and score as a shared singleton. It also finds or adds the
 * CameraController on the main camera.
 */
using UnityEngine;

/// <summary>
/// 游戏数据：当前英雄、摄像机控制和得分.
/// </summary>
public class GameDataManager : ISingleton<GameDataManager>
{
    // 当前英雄
    public HeroObject Hero;

    // 得分
    public int Score;

    private CameraController _cameraControl;

    /// <summary>
    /// 主摄像机上的CameraController，没有就添加.
    /// </summary>
    public CameraController CameraControl
    {
        get
        {
            // If no main camera exists, this returns null and tries again on the next read.
            // Unity's null check also makes a destroyed controller be looked up or added again.
            if (_cameraControl == null && Camera.main != null)
            {
                _cameraControl = Camera.main.GetComponent<CameraController>();
                if (_cameraControl == null)
                {
                    _cameraControl = Camera.main.gameObject.AddComponent<CameraController>();
                }
            }
            return _cameraControl;
        }
    }

    public void AddScore(int nScore)
    {
        // Plain addition: a negative nScore lowers the score.
        Score += nScore;
    }
}
