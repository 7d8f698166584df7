/*
 * One-shot overlay that fades its CanvasGroup from opaque to transparent over LifeTime. When the
 * time runs out, it hides itself, enables every player's motor through GameManager, and destroys
 * its GameObject.
 */
using GARTADOR.Management;
using GARTADOR.Utility;
using UnityEngine;

public class LiveShortly : MonoBehaviour
{
    [SerializeField]
    protected float LifeTime = 3.0f;

    private float leftToLive = 0;

    private CanvasGroup _canvasGroup;

    // Use this for initialization
    void Start ()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        leftToLive = LifeTime;
    }
	
	// Update is called once per frame
	void Update ()
    {
        leftToLive -= Time.deltaTime;
        if (_canvasGroup)
        {
            // With LifeTime 3 and 1.5 seconds left, alpha is 0.5.
            _canvasGroup.alpha = leftToLive / LifeTime;
        }
        if (leftToLive <= 0)
        {
            // Deactivating first stops further Update calls, since Destroy takes effect only at
            // the end of the frame.
            gameObject.SetActive(false);

            Singleton<GameManager>.Instance.EnableControllers();

            Destroy(gameObject);
        }
	}
}
