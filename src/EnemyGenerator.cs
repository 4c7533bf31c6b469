using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{
    // The planes alive; each BotPlane takes itself off when destroyed.
    public static int enemycount;
    public GameObject enemy;
    public int max = 3;

    void Update()
    {
        while (enemycount < max)
        {
            GameObject go = Instantiate(enemy);
            go.transform.position = transform.position;
            enemycount++;
        }
    }
}
