/*
 * Tints the boss button's sprite from grey to white by the value of DomainProgress(-1), and at 4
 * or more also shows its first child. Awake caches the sprite before OnEnable first runs, and
 * OnEnable repeats the tint on each activation so it follows later progress.
 */
using UnityEngine;

public class BossButton : MonoBehaviour 
{
    private tk2dAnimatedSprite animSprite;

	// Use this for initialization
	void Awake () 
    {
        animSprite = gameObject.GetComponent<tk2dAnimatedSprite>();

        var domainProgress = GameInfo.Instance.DomainProgress(-1);

        // Progress 0 gives 0.5, 2 gives 0.75 and 3 gives 0.875; the sprite keeps its own alpha.
        float renderValue = 0.5f + (0.125f * domainProgress);

        if (domainProgress >= 4)
        {
            renderValue = 1f;
            transform.GetChild(0).gameObject.SetActive(true);
        }

        animSprite.color = new Color(renderValue, renderValue, renderValue, animSprite.color.a);
        
	}

    void OnEnable()
    {
        var domainProgress = GameInfo.Instance.DomainProgress(-1);

        float renderValue = 0.5f + (0.125f * domainProgress);

        if (domainProgress >= 4)
        {
            renderValue = 1f;
            transform.GetChild(0).gameObject.SetActive(true);
        }

        animSprite.color = new Color(renderValue, renderValue, renderValue, animSprite.color.a);

    }
}
