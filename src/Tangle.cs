using UnityEngine;
using System.Collections;

/// <summary>
/// Base tangle: children count themselves into the parent on Start, and the parent reacts when the
/// count goes back to 0.
/// </summary>
public abstract class Tangle : MonoBehaviour
{
    [SerializeField]
    private Tangle tangleParent = null;
    [SerializeField]
    protected tk2dAnimatedSprite tangle1 = null;
    [SerializeField]
    protected tk2dAnimatedSprite tangle2 = null;
    [SerializeField]
    protected GameObject myGlowEffect = null;
    [SerializeField]
    private string sendAsapMessage = null;
    [SerializeField]
    private GameObject sendAsapReciever = null;

    /// <summary>
    /// Used to check how many childs this tangle should have
    /// </summary>
    public int numberOfChilds { get; set; }

    protected abstract void AllChildsDestroyed();
    private float timeToDestroyTangle = 2f;

    [SerializeField]
    private bool DestroyOnKill = true;

    // Write down the power of the color below:
    protected Color glowColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// Awake and will find the glowEffect
    /// </summary>
    protected void Awake() {
        myGlowEffect = GetChild("GlowEffect");
    }
    /// <summary>
    /// Finds a child and returns it if it exists
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject GetChild(string name) {
        Component[] trans = GetComponentsInChildren(typeof(Transform), true);
        foreach(Transform t in trans) {
            if(t.gameObject.name == name) {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Start and report to my parent that I exist!!
    /// </summary>
    protected virtual void Start() {
        ReportExistanceToParent();
        if(myGlowEffect != null) {
            // The glow fade starts from the first color of SpriteColor, so the glow object needs
            // that component.
            glowColor = myGlowEffect.GetComponent<SpriteColor>().theColors[0];
        }
    }

    /// <summary>
    /// If there exists an parent tangle then adda tangle for its list!!
    /// </summary>
    private void ReportExistanceToParent() {
        if(tangleParent != null) {
            tangleParent.numberOfChilds++;
        }
    }

    /// <summary>
    /// This function will destroy all the glowyness and psuh baxk screen and add sounds
    /// </summary>
    protected virtual void DestroyTangle() {
        ScreenShake();

        if(tangleParent != null) {
            tangleParent.numberOfChilds--;
        }
        // Only the child that brings the count to 0 fires AllChildsDestroyed, and a FinalTangle
        // parent is shown at that moment.
        if(tangleParent != null && tangleParent.numberOfChilds == 0) {
            tangleParent.AllChildsDestroyed();
            if(tangleParent.GetType() == typeof(FinalTangle)) {
                tangleParent.gameObject.SetActive(true);
            }
        }
        collider.enabled = false;

        AudioController.Play("bossTangleExplosion", new Vector3(transform.position.x, transform.position.y, 0), transform.root, 1.0f, 0.0f, 0.0f);

        tangle1.Play();
        tangle2.Play();
        if(DestroyOnKill) {
            StartCoroutine("DoDestroy");
        }
        if(myGlowEffect != null) {
            StartCoroutine("ReduceColor");
        }
    }

    /// <summary>
    /// Destroys the tangle after some time
    /// </summary>
    /// <returns></returns>
    private IEnumerator DoDestroy() {
        // Unparented and renamed at once so lookups by name or hierarchy skip it while the break
        // animation plays.
        transform.parent = null;
        gameObject.name = "BeingDestroyed";
        if(sendAsapReciever != null) {
            sendAsapReciever.SendMessage(sendAsapMessage, SendMessageOptions.DontRequireReceiver);
        }
        // Together with the 0.1 s Destroy delay this adds up to timeToDestroyTangle.
        yield return new WaitForSeconds(timeToDestroyTangle - 0.1f);

        Destroy(gameObject, 0.1f);
        StopAllCoroutines();
    }

    /// <summary>
    /// Just stop the coroutines on disable for safety
    /// </summary>
    private void OnDisable() {
        StopAllCoroutines();
    }

    /// <summary>
    /// Shake the screen!
    /// </summary>
    protected virtual void ScreenShake() {
        float rnd = Random.Range(0.35f, 0.65f);
        Aaru.Instance.ScreenShake(rnd, 0.35f, 0.08f);
    }

    /// <summary>
    /// Reduce the color until it is invisible!!
    /// </summary>
    /// <returns></returns>
    private IEnumerator ReduceColor() {
        // Alpha falls by 0.035 about every 0.02 s plus a frame, so full alpha is gone after 29
        // steps.
        float deltaColor = 0.035f;
        tk2dSprite theSprite = myGlowEffect.GetComponent<tk2dSprite>();

        while(true) {
            yield return new WaitForSeconds(0.02f);
            glowColor -= new Color(0, 0, 0, deltaColor);
            theSprite.color = glowColor;
            if(glowColor.a < 0) {
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Destroys the tangle when told to die
    /// </summary>
    private void Death() {
        DestroyTangle();
    }

    /// <summary>
    /// Manual parent "injection!"
    /// </summary>
    /// <param name="thisTangle"></param>
    public void SetParent(Tangle thisTangle) {
        tangleParent = thisTangle;
    }
}
