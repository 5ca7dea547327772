/*
 * Moves the camera pivot: on the title screen it orbits on its own, and while playing or after
 * game over it either orbits the same way or follows mouse drags, depending on
 * GameController.autoCameraOn. The mouse wheel zooms by changing the field of view of the
 * MainCamera object. The Config script writes rotateSpeed, upDownSpeed and clockwise at runtime.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    Vector2 startPos;
    Vector2 mousePosition;
    GameObject mainCamera;
    public float zoom;
    public float rotateSpeed;
    public float upDownSpeed;
    /// <summary>
    /// Direction of the automatic pitch sweep: +1 tilts down, -1 tilts back up; Update flips it at
    /// the pitch limits.
    /// </summary>
    public int upDown;
    /// <summary>
    /// Yaw multiplier for the automatic orbit; Config.RotateClockwise switches it between 2 and -2.
    /// </summary>
    public int clockwise;
    private float moveX;
    private float moveY;
    private float wheel;

	// Use this for initialization
	void Start () {
        // Start overwrites any values set in the Inspector for these public fields.
        mainCamera = GameObject.Find("MainCamera");
        upDown = 1;
        clockwise = 2;
        upDownSpeed = 3.0f;
        rotateSpeed = 5.0f;
	}
	
	// Update is called once per frame
	void Update () {
        switch (GameController.state)
        {
            case GameController.GameState.TITLE:
                moveY = Time.deltaTime * upDownSpeed * upDown;
                // The flip uses the pitch it would reach after this step, so the sweep reverses
                // before crossing 90° or 10°. Example: at x = 89 with moveY = 1.5, 90.5 > 90 sets
                // upDown to -1, but this frame still applies +1.5.
                if(transform.rotation.eulerAngles.x + moveY > 90)
                    upDown = -1;
                else if (transform.rotation.eulerAngles.x + moveY < 10)
                    upDown = 1;
                transform.Rotate(moveY, 0, 0);
                // Yaw is applied in world space so the orbit stays around the world's vertical
                // axis whatever the current pitch is.
                transform.Rotate(0, Time.deltaTime * rotateSpeed * clockwise, 0, Space.World);
                break;

            case GameController.GameState.PLAYING:
            case GameController.GameState.GAMEOVER:
                // configパネルの設定が「自動」
                if (GameController.autoCameraOn)
                {
                    moveY = Time.deltaTime * upDownSpeed * upDown;
                    if (transform.rotation.eulerAngles.x + moveY > 90)
                        upDown = -1;
                    else if (transform.rotation.eulerAngles.x + moveY < 10)
                        upDown = 1;
                    transform.Rotate(moveY, 0, 0);
                    transform.Rotate(0, Time.deltaTime * rotateSpeed * clockwise, 0, Space.World);
                }
                else
                {
                    moveX = 0;
                    moveY = 0;
                    if (Input.GetMouseButtonDown(0))
                    {
                        startPos = Input.mousePosition; // タッチ開始の座標を取得
                    }
                    else if (Input.GetMouseButton(0) && Input.mousePosition.y > Screen.height / 4)
                    { // ドラック中
                        moveX = (Input.mousePosition.x - startPos.x) / 2;
                        moveY = (Input.mousePosition.y - startPos.y) / 2;
                        startPos = Input.mousePosition; // 座標を更新
                    }
                    else if (Input.GetMouseButtonUp(0))
                    { // タッチ終了
                        startPos = Vector2.zero;
                    }

                    // 移動制限
                    if (transform.rotation.eulerAngles.x - moveY >= 90) moveY = 0;
                    if (transform.rotation.eulerAngles.x - moveY <= 3) moveY = 0;
                    transform.Rotate(-moveY, 0, 0);
                    transform.Rotate(0, moveX, 0, Space.World);
                }

                wheel = Input.GetAxis("Mouse ScrollWheel");
                if (Mathf.Abs(wheel) > 0)
                {
                    float fov = mainCamera.GetComponent<Camera>().fieldOfView;
                    // The field of view is only clamped once it is already outside 20–90, and that
                    // scroll is used up snapping it back. Example: fov 21 with wheel 0.1 gives 19;
                    // the next scroll sets it to 20.
                    if (fov < 20)
                        mainCamera.GetComponent<Camera>().fieldOfView = 20;
                    else if(fov > 90)
                        mainCamera.GetComponent<Camera>().fieldOfView = 90;
                    else
                        mainCamera.GetComponent<Camera>().fieldOfView -= wheel * 20;
                }
                break;
        }
	}
}
