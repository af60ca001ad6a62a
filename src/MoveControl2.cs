/*
 * Moves an object while isActive is set, in up to three ways: a straight run right or left between
 * two end markers, an up-and-down bob and a side-to-side sway around its starting point. Start
 * records that point and the half width, so float ranges are measured from where the object was on
 * its first frame. Running past an end marker wraps the object to the other side. If the object is
 * at or below that marker's height, it is destroyed instead. The straight run scales with
 * Time.deltaTime, but the float steps are fixed amounts per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveControl2 : MonoBehaviour {

    public bool isActive;
    public bool isLeft;
    public bool isRight = true;
    public bool isFloatingHorizontal;
    public bool isFloatingVertical;
    public GameObject rightEnd;
    public GameObject leftEnd;
    public float speed = 10;
    public float floatSpeed = 0.03f;
    public float floatDistance = 2;
    private Vector3 startPos;
    private float halfW;

    /// <summary>
    /// isTop and isBottom mark the rising and falling phases of the bob, which starts by rising.
    /// </summary>
    private bool isTop = true;
    private bool isBottom;
    private bool isLeftfloat;
    /// <summary>
    /// With isRightfloat set first, the sway starts by lowering x; isLeftfloat is the phase that
    /// raises x.
    /// </summary>
    private bool isRightfloat = true;

    public bool isGravityDestroy;

    // Use this for initialization
    void Start () {
        startPos = transform.position;
        halfW = gameObject.GetComponent<SpriteRenderer>().bounds.size.x / 2;
    }
	
	// Update is called once per frame
	void Update () {
        if (isActive)
        {
            if (isRight)
            {
                transform.Translate(Vector3.right * Time.deltaTime * speed);
                // The wrap happens once the object's left edge has passed the right marker. It is
                // then placed with its right edge on the left marker, so it slides back in from
                // that side.
                if (transform.position.x - halfW > rightEnd.transform.position.x)
                {
                    if(transform.position.y <= rightEnd.transform.position.y)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        transform.position = new Vector3(leftEnd.transform.position.x - halfW, transform.position.y, transform.position.z);
                    }
                }
            }
            if (isLeft)
            {
                transform.Translate(Vector3.left * Time.deltaTime * speed);
                // This mirrors the rightward case, using the right edge against the left marker.
                if (transform.position.x + halfW < leftEnd.transform.position.x)
                {
                    if (transform.position.y <= leftEnd.transform.position.y)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        transform.position = new Vector3(rightEnd.transform.position.x + halfW, transform.position.y, transform.position.z);
                    }
                }
            }
        }
        // Example: start y 0, floatDistance 2, floatSpeed 0.03. The object climbs 0.03 per frame
        // until y reaches 2, then falls until y reaches -2. When a phase flips, the other block
        // runs in the same frame, so no frame is skipped.
        if (isActive && isFloatingVertical)
        {
            Vector3 temp = transform.position;
            if (isTop)
            {
                if (transform.position.y < startPos.y + floatDistance)
                {
                    temp.y += floatSpeed;
                }
                else
                {
                    isTop = false;
                    isBottom = true;
                }
            }
            if (isBottom)
            {
                if (transform.position.y > startPos.y - floatDistance)
                {
                    temp.y -= floatSpeed;
                }
                else
                {
                    isTop = true;
                    isBottom = false;
                }
            }
            transform.position = temp;
        }

        if (isActive && isFloatingHorizontal)
        {
            Vector3 temp = transform.position;
            if (isLeftfloat)
            {
                if (transform.position.x < startPos.x + floatDistance)
                {
                    temp.x += floatSpeed;
                }
                else
                {
                    isLeftfloat = false;
                    isRightfloat = true;
                }
            }
            if (isRightfloat)
            {
                if (transform.position.x > startPos.x - floatDistance)
                {
                    temp.x -= floatSpeed;
                }
                else
                {
                    isLeftfloat = true;
                    isRightfloat = false;
                }
            }
            transform.position = temp;
        }
    }
}
