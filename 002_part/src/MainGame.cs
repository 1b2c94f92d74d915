/*
 * Forwards game initialization to the assigned MatchManager.
 */
using UnityEngine;

public class MainGame : MonoBehaviour
{
    public MatchManager _manager;

    public void Initialize()
    {
        // 各マネージャーの初期化を行う (今の所試合用マネージャーのみ) [1rst]
        _manager.Initialize();
    }
}
