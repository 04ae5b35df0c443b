/*
 * Moves its object around the edges of a rectangle from (0,0) to (139,99) in local coordinates, 3
 * units per Update. SetDirection chooses the starting leg; each leg ends by clamping to the edge
 * and switching to the next leg in the cycle up, right, down, left, up. Until SetDirection is
 * called the direction is 0 and the object stays still.
 */
using UnityEngine;

public class CharacterFocusDot : MonoBehaviour {

    private int direction;
    public const int DIRECTION_UP = 1;
    public const int DIRECTION_DOWN = 2;
    public const int DIRECTION_RIGHT = 3;
    public const int DIRECTION_LEFT = 4;
    private float speed;



	// Use this for initialization
	void Start () {
        speed = 3f;
	}

    public void SetDirection(int d)
    {
        direction = d;
    }

	// Update is called once per frame
	void Update () {

        switch (direction)
        {
            case DIRECTION_UP:
                // Up and right turn early: once within one step of the edge (y at least 96 here)
                // the next step snaps to it. Starting at y 0, the object reaches 96 after 32 steps
                // and snaps to 99 on the 33rd.
                if (this.transform.localPosition.y >= 99 - speed)
                {
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x, 99f,  this.transform.localPosition.z);
                    direction = DIRECTION_RIGHT;
                }
                else
                {
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + speed, this.transform.localPosition.z);
                }
                break;

            case DIRECTION_RIGHT:
                if (this.transform.localPosition.x >= 139 - speed)
                {
                    this.transform.localPosition = new Vector3(139f, this.transform.localPosition.y,  this.transform.localPosition.z);
                    direction = DIRECTION_DOWN;
                }
                else
                {
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x + speed, this.transform.localPosition.y, this.transform.localPosition.z);
                }
                break;

            case DIRECTION_DOWN:
                // Down and left test only for having passed zero, so they overshoot by one step:
                // from y 99 the object reaches 0, steps on to -3, and the following Update clamps
                // to 0 and turns left.
                if (this.transform.localPosition.y < 0)
                {
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x, 0, this.transform.localPosition.z);
                    direction = DIRECTION_LEFT;
                }
                else
                {
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - speed, this.transform.localPosition.z);
                }
                break;

            case DIRECTION_LEFT:
                if (this.transform.localPosition.x < 0)
                {
                    this.transform.localPosition = new Vector3(0, this.transform.localPosition.y, this.transform.localPosition.z);
                    direction = DIRECTION_UP;
                }
                else
                {
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x - speed, this.transform.localPosition.y, this.transform.localPosition.z);
                }
                break;
        }
	}
}
