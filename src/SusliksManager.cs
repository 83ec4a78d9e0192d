/*
 * Keeps the registry of susliks enemies and the hole positions they jump between, and runs them as
 * one boss fight. Each death activates the next object in Model.Id order. index counts deaths
 * since the last Reset, and every broadcast reports objects.Count minus index as the number left.
 */
using UnityEngine;
using System.Collections.Generic;
using GALNELOR;

public class SusliksManager : MonoSingleton<SusliksManager>
{
	private readonly List<SusliksObject> objects = new List<SusliksObject>();
	public readonly List<Vector2> holePositions = new List<Vector2>();
	
    public void AddObject(SusliksObject obj)
	{
		objects.Add(obj);
		holePositions.Add(obj.initPosition);
		// Objects are sorted by ascending Model.Id, but holePositions keeps insertion order, so
		// the two lists need not line up.
		objects.Sort((k, v) =>
		{
			if (k.Model.Id < v.Model.Id)
				return -1;
			if (k.Model.Id == v.Model.Id)
				return 0;
			return 1;
		});
	}
	
	public void RemoveObject(SusliksObject obj)
	{
	    index++;
		Messenger.Broadcast(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Hit, objects.Count - index);
		obj.susliksSkill.SelfActive = false;
		obj.susliksSkill.ClearSkillEffect();
		obj.Dead(() =>
        {
            // Example with three objects: the first death sets index 1 and activates objects[1];
            // the third sets index 3, so the else branch reports Dead with 0 left, adds the score
            // and releases the boss.
            if (objects.Count > index)
            {
                objects[index].Obj.SetActive(true);
		        objects[index].susliksSkill.SelfActive = true;
            }
			else
			{
				Messenger.Broadcast(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Dead, objects.Count - index);
				ISingleton<GameDataManager>.Instance().AddScore(obj.Model.Score);
                Messenger.Broadcast(SystemEventType.EN_ON_BOSS_RELEASE);
			}
        });  
	}

    public void Born()
    {
		Messenger.Broadcast(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Born, objects.Count - index);
        for (int i = 0; i < objects.Count; ++i)
		{
			objects[i].Obj.transform.localPosition = objects[i].initPosition;
			objects[i].Obj.SetActive(true);
			objects[i].susliksSkill.Born();
		}
	}

	int index = 0;
    public void Reset()
    {
        index = 0;
    }

	public void Clear()
	{
		objects.Clear();
		holePositions.Clear();
	}

    public override void Release()
    {
        Reset();
        base.Release();

    }
}
