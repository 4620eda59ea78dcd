/*
 * Marks the edit area of the object being placed. A single instance moves to the attached object
 * when enabled and shows four arrow sprites at given positions. SetArrowAngle turns the arrows to
 * suit a floor or wall item and its flip. Each frame the attached object is set to half alpha
 * while isItemOnImpossible is set and to full alpha otherwise, and ConfirmBtnCtrl reads the same
 * flag. On disable the area moves to a fixed position and hides the arrows.
 */
using ZenteDex.GameData;
using UnityEngine;

public class EditAreaCtrl : RsFieldDepthChecker
{
	/// <summary>
	/// Set in Awake; a later Awake replaces it.
	/// </summary>
	public static EditAreaCtrl instance;

	public bool isItemOnImpossible;

	private LineRenderer mLine;

	/// <summary>
	/// Index i pairs with entry i of each angle table below.
	/// </summary>
	public tk2dSprite[] arrows = new tk2dSprite[4];

	private int areaDepth = 160;

	private Material lineMat;

	/// <summary>
	/// Position taken on disable.
	/// </summary>
	private UnityEngine.Vector3 oPos = new UnityEngine.Vector3(0f, -20f, 0f);

	private Color originColor = new Color32(0, 198, 207, 140);

	private UnityEngine.Vector3 arrow_Lotate_Floor = new UnityEngine.Vector3(45f, 0f, 0f);

	private UnityEngine.Vector3 arrow_Lotate_Wall = new UnityEngine.Vector3(0f, 40f, 0f);

	private float[] angle_z_floor = new float[]
	{
		-45f,
		-135f,
		135f,
		45f
	};

	/// <summary>
	/// Each entry is the negative of the matching unflipped floor angle; the right wall table
	/// mirrors the left one in the same way.
	/// </summary>
	private float[] angle_z_floor_flip = new float[]
	{
		45f,
		135f,
		-135f,
		-45f
	};

	private float[] angle_z_wall_Left = new float[]
	{
		-80f,
		-170f,
		100f,
		20f
	};

	private float[] angle_z_wall_Right = new float[]
	{
		80f,
		170f,
		-100f,
		-20f
	};

	public LineRenderer Line
	{
		get
		{
			// Reuses an existing LineRenderer and adds one only when the object has none.
			if (this.mLine == null)
			{
				this.mLine = base.gameObject.GetComponent<LineRenderer>();
				if (this.mLine == null)
				{
					this.mLine = base.gameObject.AddComponent<LineRenderer>();
				}
			}
			return this.mLine;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		EditAreaCtrl.instance = this;
		this.lineMat = new Material(Shader.Find("ZenteDex/tk2d/BlendVertexColor_Mask"));
	}

	public void SetDepth(int depth)
	{
	}

	public void SetPosition(UnityEngine.Vector3 pos)
	{
		UnityEngine.Vector3 vector = pos;
		// Depth is fixed at -24 whatever z the caller passes.
		vector.z = -24f;
		base.transform.position = vector;
	}

	public void SetLine(UnityEngine.Vector3[] worldPosArray, Color startColor, Color endColor, float width)
	{
	}

	public void SetAngle(UnityEngine.Vector3 angle)
	{
		base.transform.eulerAngles = angle;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Without an attached object the area keeps its previous position and the arrows keep
		// their previous visibility.
		if (ObjectManager.instance != null && ObjectManager.instance.attachObject != null)
		{
			this.SetPosition(ObjectManager.instance.attachObject.transform.position);
			this.SetArrowsActive(true);
		}
	}

	private void SetArrowsActive(bool flag)
	{
		for (int i = 0; i < 4; i++)
		{
			if (this.arrows[i] != null)
			{
				this.arrows[i].gameObject.SetActive(flag);
			}
		}
	}

	/// <summary>
	/// Needs at least four entries in pos and all four arrows assigned.
	/// </summary>
	public void SetArrrowsPosition(GameObject[] pos)
	{
		this.arrows[0].transform.position = pos[0].transform.position;
		this.arrows[1].transform.position = pos[1].transform.position;
		this.arrows[2].transform.position = pos[2].transform.position;
		this.arrows[3].transform.position = pos[3].transform.position;
	}

	/// <summary>
	/// Floor arrows tilt 45 degrees on x and wall arrows turn 40 degrees on y, with z taken from
	/// the table: arrow 2 on an unflipped floor gets z 135 and on a flipped floor -135. Other
	/// placement types leave the arrows unchanged.
	/// </summary>
	public void SetArrowAngle(Type_ItemPlaceLocateType type, bool isFlip)
	{
		if (type == Type_ItemPlaceLocateType.FLOORTYPE)
		{
			for (int i = 0; i < 4; i++)
			{
				if (!isFlip)
				{
					this.arrows[i].transform.localEulerAngles = new UnityEngine.Vector3(this.arrow_Lotate_Floor.x, 0f, this.angle_z_floor[i]);
				}
				else
				{
					this.arrows[i].transform.localEulerAngles = new UnityEngine.Vector3(this.arrow_Lotate_Floor.x, 0f, this.angle_z_floor_flip[i]);
				}
			}
		}
		else if (type == Type_ItemPlaceLocateType.WALLTYPE)
		{
			for (int j = 0; j < 4; j++)
			{
				if (!isFlip)
				{
					this.arrows[j].transform.localEulerAngles = new UnityEngine.Vector3(0f, this.arrow_Lotate_Wall.y, this.angle_z_wall_Left[j]);
				}
				else
				{
					this.arrows[j].transform.localEulerAngles = new UnityEngine.Vector3(0f, this.arrow_Lotate_Wall.y, this.angle_z_wall_Right[j]);
				}
			}
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		base.transform.position = this.oPos;
		this.SetArrowsActive(false);
	}

	private void Update()
	{
		this.CheckState();
	}

	public void CheckState()
	{
		if (ObjectManager.instance != null)
		{
			if (this.isItemOnImpossible)
			{
				ObjectManager.instance.ChangeAlphaOfAttatchObject(0.5f);
			}
			else
			{
				ObjectManager.instance.ChangeAlphaOfAttatchObject(1f);
			}
		}
	}

	public override RsFieldDepthChecker.eLayerKind GetRoomLayerKind()
	{
		return RsFieldDepthChecker.eLayerKind.EditMode_EditArea;
	}

	public override void SetSpriteDepth(string sortinglayerName, ref int depth)
	{
		// Every arrow gets the same order, and depth is not advanced.
		foreach (tk2dSprite arrow in this.arrows)
		{
			if (!(arrow == null))
			{
				arrow.SortingLayerName = sortinglayerName;
				arrow.SortingOrder = depth;
			}
		}
	}

	/// <summary>
	/// Editor-only outline joining the arrows in the order 0-1-2-3-0; only arrow 0 is checked for
	/// null.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (this.arrows[0] != null)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine(this.arrows[0].transform.position, this.arrows[1].transform.position);
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(this.arrows[1].transform.position, this.arrows[2].transform.position);
			Gizmos.color = Color.green;
			Gizmos.DrawLine(this.arrows[2].transform.position, this.arrows[3].transform.position);
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(this.arrows[3].transform.position, this.arrows[0].transform.position);
		}
	}
}
