/*
 * Turns a press and release on the bottle into an upward push and a spin, then waits for the body
 * to come to rest. It then asks ScoreManager to add to or reset the score, depending on whether
 * the bottle stands upright. Finally it puts the bottle back at the pose SetInitialPosition
 * recorded.
 */
using UnityEngine;

public class ThrowBottle : MonoBehaviour
{
    [SerializeField] private ScoreManager _scoreManager;
    private Rigidbody2D _rigidbody;
    private bool _bClicked;
    private bool _bReset = true;
    private bool _bThrown;
    private bool _bBoxPanelOpen;
    private float _baseThrowForce;
    private float _baseThrowTorque;
    private float _currentDragtime;
    private float _maxDragTime = 1f;
    private float _initialMouseY;
    private Vector3 _initialPosition;
    private Quaternion _initialRotation;

    void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        PlayerPrefsData.BottleData bottleData = PlayerPrefsData.GetBottleData();
        // Saved values below 1 fall back to 3000 force and 800 torque.
        _baseThrowForce = bottleData.BaseForce < 1 ? 3000 : bottleData.BaseForce;
        _baseThrowTorque = bottleData.BaseTorque < 1 ? 800 : bottleData.BaseTorque;
        // Delayed so AdaptBottleCollider's Start has already resized the collider this method
        // reads.
        Invoke("AdaptForce", .1f);
    }
    void AdaptForce()
    {
        if (GetComponent<BoxCollider2D>().size.y > 2)
        {
            _baseThrowForce += 1000;
            // For a collider 0.8 wide, torque is multiplied by 1.6.
            _baseThrowTorque *= (GetComponent<BoxCollider2D>().size.x * 2);
        }
    }

    void Update()
    {
        if (_bClicked)
        {
            _currentDragtime += Time.deltaTime;
            // A hold is capped at one second; reaching it releases the bottle automatically.
            if (_currentDragtime >= _maxDragTime)
            {
                OnMouseUp();
            }
        }

        if (_bThrown && _rigidbody.IsSleeping())
        {
            Check();
        }
    }

    void OnMouseDown()
    {
        // A press counts only after the bottle is back in place, with no box panel open and no
        // sound playing.
        if (!_bReset || _bBoxPanelOpen || SoundsManager.Instance.IsPlaying())
        {
            return;
        }

        _bReset = false;
        _bClicked = true;
        _initialMouseY = Input.mousePosition.y;
    }

    void OnMouseUp()
    {
        if (!_bClicked)
        {
            return;
        }

        _bClicked = false;
        _bThrown = true;
        float currentDragForce = Input.mousePosition.y - _initialMouseY;
        currentDragForce = Mathf.Max(.0f, currentDragForce);
        // Example: a base of 3000, a 150 pixel upward drag and a 0.5 s hold give 3000 + 150 + 50 =
        // 3200.
        float finalForce = _baseThrowForce + currentDragForce + (_currentDragtime * 100f);
        float finalTorque = _baseThrowTorque + currentDragForce + (_currentDragtime * 100f);
        _rigidbody.AddForce(Vector2.up * finalForce);
        _rigidbody.AddTorque(finalTorque);
        _currentDragtime = 0.0f;
        SoundsManager.Instance.PlayThrow();
    }

    void Check()
    {
        _bThrown = false;
        float dot = Vector3.Dot(transform.up, Vector3.up);
        // A dot product above 0.98 means the bottle stands within about 11.5 degrees of vertical.
        if (dot > 0.98f)
        {
            _scoreManager.AddScore();
            SoundsManager.Instance.PlayWin();
            GifsController.Instance.PlayGif();
        }
        else
        {
            _scoreManager.ResetScore();
        }
        // The position resets shortly after, and only then is a new press accepted.
        Invoke("ResetPosition", .05f);
    }

    public void SetInitialPosition()
    {
        _initialPosition = transform.position;
        _initialRotation = transform.rotation;
    }

    void ResetPosition()
    {
        _bReset = true;
        transform.position = _initialPosition;
        transform.rotation = _initialRotation;
    }

    public void BoxPanelOpen(bool panel)
    {
        _bBoxPanelOpen = panel;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (_bThrown)
        {
            SoundsManager.Instance.PlayHit();
        }
    }
}
