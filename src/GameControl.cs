/*
 * Gives the scene's GoodsRoot and EnemyRoot transforms, finding each by name or creating an empty
 * GameObject with that name when the search finds nothing.
 */
using UnityEngine;

/// <summary>
/// 游戏控制：场景里的根节点（物品、敌人），没有就创建.
/// </summary>
public class GameControl
{
    // 物品根节点
    public Transform GoodsRoot
    {
        get { return GetRoot("GoodsRoot"); }
    }

    // 敌人根节点
    public Transform EnemyRoot
    {
        get { return GetRoot("EnemyRoot"); }
    }

    private Transform GetRoot(string strName)
    {
        // Nothing is cached, so the name is searched on every property read. GameObject.Find only
        // returns active objects, so an inactive root leads to a second one being created.
        GameObject goRoot = GameObject.Find(strName);
        if (goRoot == null)
        {
            goRoot = new GameObject(strName);
        }
        return goRoot.transform;
    }
}
