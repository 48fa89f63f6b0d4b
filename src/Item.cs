using UnityEngine;

/*
	You can etch an item that extends this class.
	The item that extends, You probably implements the some functions.
	1. Item given to the owner equip.
	2. When release the item the owner equip.
	3. The item that give the owner."The owner of this item" parameter.
	4. The item info'. 
		If this item pair. When every owner equip this item. Each item make the same item info'.
		Only last owner can contains item infos'.
*/

/* Hierarchy(Prefab)
	BaseCharacter( Character script, Animation, SkinnedMeshRenderer )
		|- BoneDummyHead ( Dummy object )
			|- IceModel( Item2 script ) 
			|- IceModel( Item2 script ) 
*/

// Take something on the head.
public class Item : MonoBehaviour 
{
	/// <summary>
	/// ///////////////////////////////////////  Instance member field property  ////////////////////////////////////////
	/// </summary>
	
	// Item id.
	public	int					m_itemID;
	
	// Item's property edit at on the inspector.
	public	ItemProperty		m_itemProperty;
	
	// An inherited property that class of an item extends.
	public	BaseProperty		m_typeProperty;
	
	// Mapping bone to item.
	public	BoneNames			m_boneNames;
	
	// The mesh this item have.
	public	SkinnedMeshRenderer m_skinnedMesh;
	
	// The one who equip "this item".
	public	Character			m_owner;
	
	public	Transform			m_effectDummyBottom;
	public	Transform			m_effectDummyTop;
	
	public  GameObject			m_defaultEffect;
	
	public	GameObject			m_attackEffect;
	
	/// <summary>
	/// The owner's direction as last applied. Update compares against it to decide when to refresh.
	/// </summary>
	private Direction			m_currentDirection;

	public	Item( int ID )
	{
		
	}
		
	
	//////////////////////////////////////////////  Common property  ///////////////////////////////////////////////
	
	// Item ID 
	public int ItemID
	{
		get{
			return m_itemID;
		}
		set{
			m_itemID = value;
		}
	}
	
	// The one who equip "this item".
	public Character Owner
	{
		get{
			return m_owner;
		}
		set{
			m_owner = value;
		}
	}
	
	public ItemProperty Property
	{
		get { return m_itemProperty; }
		set { m_itemProperty = value;}
	}
	
	public GameObject DefaultEffect
	{
		get { return m_defaultEffect; }
		set	{ m_defaultEffect = value;}
	}
	
	public Transform DummyEffectTop
	{
		get { return m_effectDummyTop; }
		set { m_effectDummyTop = value; }
	}
	
	public Transform DummyEffectBottom
	{
		get { return m_effectDummyBottom; }
		set { m_effectDummyBottom = value; }
	}
	
	
	////////////////////////////////////////////////  Common function  ////////////////////////////////////////////////
	
	// Set bones
	public void SetBoneNames( BoneNames bones)
	{
		m_boneNames = bones;
	}
	
	public BoneNames GetBoneNames()
	{
		return m_boneNames;
	}
	
	// Set skinned mesh to item.
	public void SetSkinnedMesh( SkinnedMeshRenderer smr)
	{
		m_skinnedMesh = smr;
	}
	
	public SkinnedMeshRenderer GetSkinnedMesh()
	{
		return m_skinnedMesh;
	}	
	
	//-------------------------------------------  Effect position  ---------------------------------------------//
	
	public Vector3 GetEffectPosition( float weight )
	{
		// Returns the zero vector when either dummy is missing. Weight 0 gives the bottom dummy, 1
		// the top and 0.5 the midpoint.
		if( null == m_effectDummyBottom || null == m_effectDummyTop ) return Vector3.zero;
		return Vector3.Lerp ( m_effectDummyBottom.position, m_effectDummyTop.position, weight );
	}
	
	//------------------------------------------  Direction  -------------------------------------//	
	
	public void UpdateDirection()
	{
		// Needs an Owner, and Start calls this too.
		m_currentDirection = Owner.GetDirection();
		
		if( null != m_defaultEffect && null != m_effectDummyBottom && null != m_effectDummyTop )
		{
			Vector3 dir = m_effectDummyTop.transform.position - m_effectDummyBottom.transform.position;
			// Points the default effect along the axis from the bottom dummy to the top dummy.
			m_defaultEffect.transform.up = dir;
		}
	}

	
	/////////////////////////////////////////////  Inherit from MonoBehaviour  //////////////////////////////////////////////
	
	#region Inherit from MonoBehaviour
	
	public void Start()
	{
		UpdateDirection();
	}
	
	public void Update()
	{
		// Refreshes only when the owner's direction changes.
		if( m_currentDirection != Owner.GetDirection() )
			UpdateDirection();
	}
	
	public void SetAlpha( float alpha )
	{
		Renderer renderer = gameObject.renderer;
		// The material property gives this renderer its own copy, so the alpha does not change
		// other objects sharing the asset.
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
	}
	
	public void SetColor( Color color )
	{
		Renderer renderer = gameObject.renderer;
		renderer.material.color = color;
	}
	
	public void OnEnable()
	{
		// The colour resets to white on every enable, so a reused pooled item keeps no earlier
		// tint or alpha.
		SetColor( Color.white );
	}
	
	public void PlayAttackEffect()
	{
		// "None" means the item has no attack effect.
		if( "None" == Property.AttackEffect ) return;
		
		GameObject prefab = ResourceManager.Instance.RetrieveEffect ( Property.AttackEffect );
		m_attackEffect = Object.Instantiate ( prefab ) as GameObject;
		m_attackEffect.name = prefab.name;
		Vector3 playPos = GetEffectPosition ( Property.AttackEffectPosition );
		
		m_attackEffect.transform.parent = gameObject.transform;
		m_attackEffect.transform.position = playPos;
	}
	
	public void StopAttackEffect()
	{
		if( null != m_attackEffect )
		{
			Object.Destroy ( m_attackEffect );
			m_attackEffect = null;
		}
	}
	
	public void DetachAttackEffect()
	{
		if( null != m_attackEffect )
		{
			// The effect stays where it is in the world, and the reference is kept so
			// StopAttackEffect can still destroy it.
			m_attackEffect.transform.parent = null;
		}
	}
	#endregion
}
