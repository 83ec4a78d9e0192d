/*
 * Keeps separate lists of registered hero, enemy and nature objects. The Get methods map a Unity
 * GameObject back to its registered wrapper. All three lookups share the generic Find, which
 * compares each entry's Obj by reference. Entries are only ever added here.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏对象管理：登记英雄、敌人和自然物体，按GameObject查找.
/// </summary>
public class GameObjectManager
{
    private List<HeroObject> _listHero = new List<HeroObject>();
    private List<EnemyObject> _listEnemy = new List<EnemyObject>();
    private List<NatureObject> _listNature = new List<NatureObject>();

    public void AddAction(HeroObject hero)
    {
        _listHero.Add(hero);
    }

    public void AddEnemy(EnemyObject enemy)
    {
        _listEnemy.Add(enemy);
    }

    public void AddNature(NatureObject nature)
    {
        _listNature.Add(nature);
    }

    public HeroObject GetHeroObject(GameObject obj)
    {
        return Find(_listHero, obj);
    }

    public EnemyObject GetEnemyObject(GameObject obj)
    {
        return Find(_listEnemy, obj);
    }

    public NatureObject GetNatureObject(GameObject obj)
    {
        return Find(_listNature, obj);
    }

    /// <summary>
    /// Linear search: the first entry whose Obj matches wins, so a duplicate registration is never
    /// returned. If nothing matches, including an empty list, the result is null.
    /// </summary>
    private static T Find<T>(List<T> list, GameObject obj) where T : BaseObject
    {
        foreach (T item in list)
        {
            if (item.Obj == obj)
            {
                return item;
            }
        }
        return null;
    }
}
