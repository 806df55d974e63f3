/*
 * Scrolls a cloud down the screen and recycles it. Once it falls below bot it is stopped, moved
 * back to top, added to PoolCloud's wait list and deactivated.
 */
using ZenveZa;
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public float speed = 3f;
    public float top = 20f, bot = -20f;
    public bool isMoving = true;

	void Start ()
    {
    }
	
	void Update ()
    {
        if (isMoving)
        {
            // While the pool's onStop flag is set the cloud falls 6.5 times faster; with speed 3
            // that is 19.5 units a second instead of 3.
            if (SgkSingleton<PoolCloud>.Instance.onStop)
            {
                transform.position += Vector3.down * 6.5f * speed * Time.deltaTime;
            }
            else
            {
                transform.position += Vector3.down * speed * Time.deltaTime;
            }
            if (transform.position.y < bot)
            {
                // Update does nothing more until other code sets isMoving back to true.
                isMoving = false;
                transform.position = new Vector3(transform.position.x, top, transform.position.z);
                SgkSingleton<PoolCloud>.Instance.cloudWaitList.Add(this);
                gameObject.SetActive(false);
            }
        }

    }
}
