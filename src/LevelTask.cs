using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A task of the level; its quests count in the LevelManager from Start until TaskFinished.
/// </summary>
public abstract class LevelTask : MonoBehaviour
{
    public virtual void Start()
    {
        LevelManager manager = FindObjectOfType<LevelManager>();
        if (manager)
            manager.AddTask(this);
    }

    public void TaskFinished()
    {
        LevelManager manager = FindObjectOfType<LevelManager>();
        if (manager)
            manager.FinishTask(this);
    }

    public abstract IEnumerable<LevelManager.TQuest> GetTasks();
}
