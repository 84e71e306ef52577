using UnityEngine;

public class UVOffsetBlenderDriver : MonoBehaviour
{
	public Transform driver;
	public Renderer driven;

	float rows = 4.0f;

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Each 0.1 units of local z advances one frame; z of 0.65 gives frame 6.
		float frameID = Mathf.Floor( driver.localPosition.z * 10.0f );

		Debug.Log( driver.localPosition );

		// Same 4 by 4 layout as UvAnimator: frame 6 maps to offset (0.5, 0.25).
		float row = frameID % rows;
		float col = (frameID - row) / rows;

		float offset_x = 1.0f /rows * row;
		float offset_y = 1.0f / rows * col;

		driven.material.SetTextureOffset( "_BaseMap",
			new Vector2( offset_x, offset_y ) );



	}


}
