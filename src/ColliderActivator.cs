/*
 * Makes a platform one-way: its box collider starts disabled and is enabled each frame only while
 * the player is above it, so the player can rise through it and land on top.
 */
using UnityEngine;

public class ColliderActivator : MonoBehaviour
{
    public bool isCurPlatform;

    public float halfHeight;

    public GameObject star;

    GameObject player;

    BoxCollider2D box;
    
    // Start is called before the first frame update
    void Start()
    {
        halfHeight = gameObject.GetComponent<SpriteRenderer>().bounds.size.y / 2;

        box = gameObject.GetComponent<BoxCollider2D>();

        player = GameObject.FindGameObjectWithTag("Player");

        box.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // halfHeight is this platform's own half height, not the player's.
        if (player.transform.position.y - halfHeight> transform.position.y)
        {
            box.enabled = true;
        }
        else
        {
            box.enabled = false;
        }
    }
}
