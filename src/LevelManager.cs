using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public class TQuest
    {
        public bool done;
    }

    Dictionary<LevelTask, List<TQuest>> quests = new Dictionary<LevelTask, List<TQuest>>();

    public void AddTask(LevelTask task)
    {
        quests[task] = task.GetTasks().ToList();
    }

    public void FinishTask(LevelTask task)
    {
        List<TQuest> list;
        if (quests.TryGetValue(task, out list))
            foreach (TQuest q in list)
                q.done = true;
    }

    public int QuestsLeft()
    {
        return quests.Values.Sum(list => list.Count(q => !q.done));
    }
}
