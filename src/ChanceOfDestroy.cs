using UnityEngine;

public class ChanceOfDestroy : MonoBehaviour
{
    public int chanceOfDestroy;

    // Start is called before the first frame update
    void Start()
    {
        ChanceOfDestroySelf();
    }

    public void ChanceOfDestroySelf()
    {
        // Random.Range(0, 100) gives 0 to 99, so the value works as a percentage. 0 never
        // destroys, and 100 or more always does.
        if (Random.Range(0, 100) < chanceOfDestroy) {
            Destroy(gameObject);
        }
    }
}
