/*
 * Moves a found object onto its slot. Start dims the slot sprite to 0.4 alpha as a silhouette and
 * MoveOnPanel starts the flight. Update then spins the item toward the slot and, on arrival, shows
 * the slot at full alpha and destroys the item.
 */
using UnityEngine;

public class Item : MonoBehaviour {

    public GameObject connectedItem;

    bool move;

	// Use this for initialization
	void Start () {
        SpriteRenderer spriteRenderer = connectedItem.GetComponent<SpriteRenderer>();
        Color c = spriteRenderer.color;
        c.a = 0.4f;
        spriteRenderer.color = c;
    }
	
	// Update is called once per frame
	void Update () {
	    if (move) {
            // Moves 8 world units per second and turns 300 degrees per second clockwise;
            // MoveTowards lands exactly on the target, so the equality check below is reached.
            transform.position = Vector3.MoveTowards(transform.position, connectedItem.transform.position, Time.deltaTime * 8);
            transform.Rotate(Vector3.forward * -300 * Time.deltaTime);
            if (transform.position == connectedItem.transform.position) {
                SpriteRenderer spriteRenderer = connectedItem.GetComponent<SpriteRenderer>();
                Color c = spriteRenderer.color;
                c.a = 1;
                spriteRenderer.color = c;
                Destroy(gameObject);
            }
        }
	}

    public void MoveOnPanel() {
        move = true;
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // Sort order 40 draws the flying item above the level's particle effects, which use 29.
        spriteRenderer.sortingOrder = 40;
    }
}
