using UnityEngine;

public class MainCamera : MonoBehaviour {
	Transform player;
	SpriteRenderer spriteBounds;
	float leftBound;

	public float SmoothTimeX;
	public float SmoothTimeY;

	Vector2 velocity;

	public Transform endmap;

	public float horzExtent;

	public bool LeftCamera;

	void Start () {
		// find the player Transform
		player = GameObject.Find ("Player").transform;

		// use this to calulcate the horizontal extent of the camera in game-units
		//     this assumes the aspect ratio of the game window doesn't change
		float vertExtent = Camera.main.orthographicSize;
		// Half the view width in world units: orthographicSize 5 on a 1920x1080 screen gives 5 *
		// 1920 / 1080 ≈ 8.89.
		horzExtent = vertExtent * Screen.width / Screen.height;

		spriteBounds = GameObject.Find ("sky").GetComponentInChildren<SpriteRenderer> ();
		leftBound = horzExtent - spriteBounds.sprite.bounds.size.x / 2;
	}

	void FixedUpdate () {
		if (player != null) {
			float SsizeX = 0;
			if (LeftCamera) {
				SsizeX = horzExtent - player.GetComponent<SpriteRenderer> ().bounds.size.x;
			}
			float posX = Mathf.SmoothDamp (transform.position.x, player.position.x + SsizeX, ref velocity.x, SmoothTimeX);
			float posY = Mathf.SmoothDamp (transform.position.y, player.position.y, ref velocity.y, SmoothTimeY);

			transform.position = new Vector3 (posX, posY, -10);
		}


		Vector3 v3Pos = transform.position;
		// Clamping runs even without a player; the right limit stops the view's right edge at
		// endmap, and z always stays -10.
		transform.position = new Vector3 (Mathf.Clamp (v3Pos.x, leftBound - 7, endmap.position.x - horzExtent), Mathf.Clamp(v3Pos.y, 0,1.9f),
			Mathf.Clamp(v3Pos.z, -10, -10));
	}
}
