using UnityEngine;

// The robbery spot, parent of a MoneyBag: a robbed or called-off bag is taken out and comes back after the
// cooldown, when its OnEnable raises a fresh crew.
public class RobberySpot : MonoBehaviour
{
    public float cooldown = 60f;
    private MoneyBag bag;

    private void Cooldown()
    {
        bag = GetComponentsInChildren<MoneyBag>()[0];
        bag.gameObject.SetActive(false);
        Invoke("BringBack", cooldown);
    }

    private void SilentCooldown()
    {
        Cooldown();
    }

    private void BringBack()
    {
        bag.gameObject.SetActive(true);
    }
}
