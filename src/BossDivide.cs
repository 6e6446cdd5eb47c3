/*
 * Pre-spawns hidden copies of a boss prefab, then releases them at the boss's position, each with
 * a share of its max health and a random push. DivideReady must run before Divide, since Divide
 * uses the array it fills.
 */
using UnityEngine;

public class BossDivide : MonoBehaviour
{
    /// <summary>
    /// Indexed by divideCount, so divideCount must stay within 0 to 4.
    /// </summary>
    float[] hpRate = { 1f, 1f, 0.5f, 0.4f, 0.3f };
    [SerializeField]
    int divideCount = 1;
    [SerializeField]
    Boss dividePrefab;
    Boss[] divides;
    Boss boss;

    public long DivideCostTotal
    {
        get
        {
            // For example, MaxHealth 1000 and divideCount 2 give 1000 × 0.5 × 2 = 1000.
            return (long)(boss.MaxHealth * hpRate[divideCount] * divideCount);
        }
    }
    void Awake()
    {
        boss = GetComponent<Boss>();
    }
    /// <summary>
    /// 请求分裂量预制
    /// </summary>
    public void DivideReady()
    {
        if (!gameObject.activeInHierarchy)
            return;

        divides = new Boss[divideCount];
        for (int i = 0; i < divideCount; i++)
        {
            divides[i] = Instantiate(dividePrefab);
            divides[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 分裂
    /// </summary>
    public void Divide()
    {
        if (!gameObject.activeInHierarchy)
            return;

        for (int i = 0; i < divideCount; i++)
        {
            divides[i].Gen(boss.transform.position, (long)(boss.MaxHealth * hpRate[divideCount]));
            divides[i].gameObject.SetActive(true);
            // Pushes each copy sideways by -400 to 400 and upward by 150 to 600.
            divides[i].rigid.AddForce(new Vector2(Random.Range(-400, 400), Random.Range(150, 600)));
        }
    }
}
