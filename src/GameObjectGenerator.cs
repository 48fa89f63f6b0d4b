/*
 * Builds game objects from table data. Characters and items are looked up in Table by ID or name,
 * instantiated from prefabs loaded through ResourceManager, and recorded in the static
 * s_characterList and s_itemList. Those lists also act as pools: each generate call first
 * reactivates an inactive object with the same property ID, RestoreItem deactivates items under an
 * ItemPool object so they can be reused, ClearDeactive destroys the inactive ones, and Clear drops
 * every reference. An item whose Pair is nonzero expands into one item per member of its pair
 * group. Trigger shapes and effects are spawned here too, placed from a position plus an offset.
 */
using UnityEngine;
using System.Collections.Generic;


//////////////////////////////////////////////////// Class Description /////////////////////////////////////////////////
//  This class is just for generating game objects. In genetal, A prefab is instantiated on this class. And it adds    //
//  some prepared(predifined) scripts and initializes it.													           //
////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////


public class GameObjectGenerator 
{
	///////////////////////////////////////////////  Instance property  ///////////////////////////////////////////////
	
	private static GameObjectGenerator	s_instance;
	/// <summary>
	/// Cached parent for restored items. RestoreItem fills it on first use, and Clear sets it back
	/// to null so the next restore looks the object up again.
	/// </summary>
	private GameObject					m_itemPool;
	
	//////////////////////////////////////////////  Static field property  ///////////////////////////////////////////////

	static string						s_materialPath	 = "Resources/Materials/";
	/// <summary>
	/// Prefix joined to property.artAsset in GenerateItem, so an artAsset of "Hat" is loaded as
	/// "Resources/Equipments/Hat".
	/// </summary>
	static string						s_itemPath		 = "Resources/Equipments/";

	/// <summary>
	/// Holds every character made by GenerateCharacter, active or not. Because it is static it is
	/// shared by all instances, and it is searched for an inactive entry to reuse before anything
	/// new is built.
	/// </summary>
	public static List<Character>		s_characterList	 = new List<Character>();
	/// <summary>
	/// Same role as s_characterList, but for items.
	/// </summary>
	public static List<Item>			s_itemList		 = new List<Item>();
	
	//////////////////////////////////////////////  Static common property  ///////////////////////////////////////////////
		
	public static GameObjectGenerator Instance
	{
		get 
		{
			// Created on first access only. The class is not a component, so plain construction is
			// enough.
			if( null == s_instance ) s_instance = new GameObjectGenerator();
			
			return s_instance;
		}
	}
	
	
	/////////////////////////////////////////////////  Common functions  //////////////////////////////////////////////////
	
	public Character GenerateCharacter( int id )
	{
		// Get character property
		CharacterProperty property = Table<CharacterProperty>.GetProperty( id );
		// An unknown ID returns null and creates nothing; the string overload behaves the same for
		// names.
		if( null == property ) return null;
		
		// Generate character object
		return GenerateCharacter( property );
	}
	
	//-------------------------------------------  Generate character  ---------------------------------------------//			
	public Character GenerateCharacter( string name )
	{
		// Get character property
		CharacterProperty property = Table<CharacterProperty>.GetProperty( name );
		if( null == property ) return null;
		
		// Generate character object
		return GenerateCharacter( property );
	}
	

	/// <summary>
	/// Returns null for an unknown name. Otherwise it returns an array with one item for a
	/// standalone entry, or one item per member of the pair group.
	/// </summary>
	public Item[] GenerateItem( string itemName )
	{
		ItemProperty property = Table<ItemProperty>.GetProperty( itemName );
		if( null == property ) return null;
		
		List<Item> items = new List<Item>();
		
		// A Pair of 0 marks a standalone item. Any other value pulls in the whole group.
		if( 0 == property.Pair )
		{
			Item item = GenerateItem( property);
			items.Add( item );
		}
		else
		{
			// Each property that ItemTable returns for this pair value gets its own item, which
			// may come from the pool.
			List<ItemProperty> properties = ItemTable.GetPairItem( property.pair );
			foreach( ItemProperty itemProperty in properties )
			{
				Item item = GenerateItem( itemProperty);
				items.Add( item ); 				
			}
		}

		return items.ToArray();
	}
	
	public Item[] GenerateItem( int itemID )
	{
		ItemProperty property = Table<ItemProperty>.GetProperty( itemID );
		if( null == property ) return null;
		
		List<Item> items = new List<Item>();
		
		if( 0 == property.Pair )
		{
			Item item = GenerateItem( property);
			items.Add( item );
		}
		else
		{
			List<ItemProperty> properties = ItemTable.GetPairItem( property.pair );
			foreach( ItemProperty itemProperty in properties )
			{
				Item item = GenerateItem( itemProperty);
				items.Add( item ); 				
			}
		}

		return items.ToArray();
	}
	
	/// <summary>
	/// Unlike the single-ID overloads, this skips entries instead of returning null. Zero and
	/// unknown IDs are ignored, and paired IDs expand into their group. For example, {3, 0, 7},
	/// where 7's group has two entries, yields three items: item 3 followed by both pair members.
	/// </summary>
	public Item[] GenerateItems( int[] ids )
	{
		List<Item> items = new List<Item>();
		
		for( int i = 0; i < ids.Length; ++i )
		{
			int id = ids[i];
			if( 0 == id ) continue;
			
			ItemProperty property = Table<ItemProperty>.GetProperty( id );
			if( null == property ) continue;
			
			if( 0 == property.Pair )
			{
				Item item = GenerateItem( property );
				items.Add( item );
			}
			else
			{
				List<ItemProperty> properties = ItemTable.GetPairItem( property.pair );
				foreach( ItemProperty itemProperty in properties )
				{
					Item item = GenerateItem( itemProperty );
					items.Add( item ); 				
				}
			}
		}

		return items.ToArray();
	}
	
	//------------------------------------------- Generate TriggerShape  ---------------------------------------------//
	public TriggerShape GenerateTriggerShape( Transform transform, string shapeName, Vector3 bounds, object parameter )
	{
		// Get trigger shape property
		TriggerShapeProperty property =	Table<TriggerShapeProperty>.GetProperty( shapeName );
		
		// Generate trigger shape object
		string script = "Trigger" + property.Type;
		// The component is added by type name built from "Trigger" plus property.Type, so a Type
		// of "Box" adds "TriggerBox". The as-cast yields null if that component is not a
		// TriggerShape.
		GameObject gameObject	 = new GameObject( "TriggerShape" );
		TriggerShape triggerShape = gameObject.AddComponent ( script ) as TriggerShape;
		
		// Shape setting
		triggerShape.Property = property;
		triggerShape.transform.position	= transform.position;
		// The Character on the given transform's object becomes the owner. The direction and layer
		// steps that follow depend on it.
		triggerShape.Owner		= transform.gameObject.GetComponent<Character>();
		triggerShape.Direction	= triggerShape.Owner.GetInverseDirection();
		triggerShape.Parameter	= parameter;
		
		// The shape takes the owner's layer, not the layer of the new object.
		gameObject.layer = triggerShape.Owner.gameObject.layer;
		
		// Attach effect
		if( "None" != property.Effect )
		{
			// The offset depth is half the bounds depth. With bounds.z of 4 the offset is (0,0,2),
			// and GenerateEffect subtracts that from z, so the effect sits 2 units toward negative
			// z from the transform.
			Effect effect = GenerateEffect( property.Effect, transform.position, new Vector3(0,0,bounds.z / 2.0f) );
			// The effect goes on the Default layer whatever the owner's layer. Parenting happens
			// after positioning, so the effect keeps its world position.
			effect.gameObject.layer = LayerMask.NameToLayer("Default");
			effect.transform.parent = triggerShape.transform;
			triggerShape.Effect = effect;
		}
		
		return triggerShape;		
	}
	
	//-------------------------------------------  Generate effect  ---------------------------------------------//	
	public Effect GenerateEffect( string effectName, Vector3 position, Vector3 offset )
	{
		// Each call instantiates a fresh copy of the effect prefab; effects are not pooled.
		GameObject prefab = ResourceManager.Instance.RetrieveEffect ( effectName );
		GameObject explosion =  Object.Instantiate ( prefab ) as GameObject;
		explosion.name = prefab.name;
		
		// The offset's y is added and its z subtracted, then the instance's own local position,
		// taken from the prefab, is added. Position (1,0,5), offset (0,2,3) and prefab local
		// (0,0.5,0) give (1,2.5,2).
		position.y += offset.y;
		position.z -= offset.z;
		position   += explosion.transform.localPosition;
		
		explosion.transform.position = position;
		// Returns null if the prefab has no Effect component.
		return explosion.GetComponent<Effect>();
	}
	
	
	/////////////////////////////////////////////////  Inner functions  ///////////////////////////////////////////////
	
	#region Inner functions
	private Character GenerateCharacter( CharacterProperty property )
	{
		// A match is reactivated and returned as it stands, so the name, BaseName and ID set when
		// it was first built are kept.
		Character existCharacter = s_characterList.Find ( rhs => rhs.Property.ID == property.ID && rhs.gameObject.active == false );
		if( null != existCharacter )
		{
			GameUtil.SetActiveGameObject( existCharacter.gameObject, true );
			return existCharacter;
		}
		
		
		// The prefab is loaded by the characterBase string itself, with no path prefix.
		GameObject characterBase = GenerateCharacterBase( property.characterBase );
		Character character = characterBase.GetComponent<Character>();
		
		// Set base character name.
		int lastIndex = property.characterBase.LastIndexOf("/");
		// Keeps only the text after the last slash: "Characters/Base/Knight" becomes "Knight".
		// With no slash, LastIndexOf gives -1, nothing is removed and the whole string is used.
		string baseName = property.characterBase.Remove( 0, lastIndex + 1 );
		character.BaseName = baseName;
		
		// Set name.
		characterBase.name = property.Name;
		
		// Set ID.
		character.ID = property.ID;
		
		// Only newly built characters are added here; a reused one is already in the list.
		s_characterList.Add( character );
		
		// Return result.
		return character;
	}
	
	//------------------------------------------  Generate Base Slot  -------------------------------------------//
	private GameObject GenerateCharacterBase(string characterBaseName)
	{
		// A missing prefab is logged, and Instantiate is still called with the result.
		GameObject baseRaw = ResourceManager.Instance.RetrieveObject<GameObject>( characterBaseName );
		if( null == baseRaw ) Debug.Log("character base isn't exist..!!");
		
		// Instantiate.
		GameObject baseObj = Object.Instantiate(baseRaw) as GameObject;
		
		// Return result.
		return baseObj;
	}	
	
	//------------------------------------------  Generate Item  -------------------------------------------//

	public Item GenerateItem ( ItemProperty property )
	{
		// Same reuse rule as for characters. A reused item keeps the material and default effect
		// from its first build.
		Item existItem = s_itemList.Find ( rhs => rhs.Property.ID == property.ID && rhs.gameObject.active == false );
		if( null != existItem )
		{
			GameUtil.SetActiveGameObject( existItem.gameObject, true );
			return existItem;
		}
		
		string artAsset = s_itemPath + property.artAsset;
		GameObject raw = ResourceManager.Instance.RetrieveObject<GameObject> ( artAsset );
		GameObject itemObject = Object.Instantiate( raw ) as GameObject;
		
		// Change item name
		itemObject.name = property.Name;
		
		// Assumes the prefab root carries the Item component. Its ID and property are set before
		// the effect step, which reads the item's dummies.
		Item item = itemObject.GetComponent<Item>();
		
		// Set property.
		item.ItemID = property.ID;
		item.Property = property;
		
		// Mapping material
		MapMaterial ( itemObject, property.material );
		
		// Generate default effect
		if( ("None") != property.defaultEffect )
		{
			// The effect prefab is loaded by its raw name, without the s_itemPath prefix.
			GameObject effectSource = ResourceManager.Instance.RetrieveObject<GameObject> ( property.defaultEffect );
			GameObject defaultEffect = Object.Instantiate ( effectSource ) as GameObject;
			// Item.GetEffectPosition interpolates between the bottom and top dummies by this
			// weight; 0.5 gives their midpoint. If either dummy is missing it returns
			// Vector3.zero.
			defaultEffect.transform.position = item.GetEffectPosition(property.defaultEffectPosition);
			
			// The effect is parented to the bottom dummy when one exists so that it follows that
			// dummy; otherwise it goes under the item root.
			if( null == item.DummyEffectBottom )
			{
				defaultEffect.transform.parent = item.transform;
			}
			else
			{
				defaultEffect.transform.parent = item.DummyEffectBottom;
			}
			
			// Rotation is reset after parenting. Item.UpdateDirection later points the effect's up
			// axis along the line between the dummies.
			defaultEffect.transform.rotation = Quaternion.identity;
			
			item.DefaultEffect = defaultEffect;
			// The default effect goes on the Background layer.
			defaultEffect.layer = LayerMask.NameToLayer("Background");
		}
		
		// Only new items are registered; reused ones are already listed.
		s_itemList.Add ( item );
		
		return item;
	}
	
	//------------------------------------------  Generate HP Gauge  -------------------------------------------//	
	public Gauge GenerateHPGauge()
	{
		// Creates a new gauge on every call, outside the pooling lists.
		GameObject raw = ResourceManager.Instance.RetrieveUI ( "MiniHPGauge" );
		GameObject gaugeObject = Object.Instantiate ( raw ) as GameObject;
		Gauge gauge = gaugeObject.GetComponent<Gauge>();
		
		return gauge;
	}	
	
	//------------------------------------------  Mapping Material  -------------------------------------------//
	
	private void MapMaterial ( GameObject mesh, string materialName )
	{
		
		// Only a Renderer on the root object is considered. Items without one keep their prefab
		// materials.
		Renderer renderer = mesh.GetComponent<Renderer>();
		if( null == renderer )
		{
			return;
		}
		
		string materialPath = s_materialPath + materialName;
		Material material = ResourceManager.Instance.RetrieveObject<Material>( materialPath );
		
		// Assigning sharedMaterial sets the loaded material itself rather than making a
		// per-renderer copy.
		renderer.sharedMaterial = material;
	}
	
	//------------------------------------------  Clear ID users  -------------------------------------------//	

	public void Clear()
	{
		// The objects are not destroyed, only forgotten, so later generate calls cannot reuse
		// them.
		s_characterList.Clear();
		s_itemList.Clear();
		
		m_itemPool = null;
	}
	
	//------------------------------------------  Clear ID users  -------------------------------------------//	
	
	public void ClearDeactive()
	{
		// FindAll takes a snapshot first, so removing entries inside the loop does not change the
		// collection being enumerated.
		List<Character> deactiveCharacters = s_characterList.FindAll ( rhs => rhs.gameObject.active == false );
		foreach( Character character in deactiveCharacters )
		{
			s_characterList.Remove( character ); 
			GameObject.Destroy( character.gameObject ); 
		}
		
		List<Item> deactiveItems = s_itemList.FindAll ( rhs => rhs.gameObject.active == false );
		foreach( Item item in deactiveItems )
		{
			s_itemList.Remove( item ); 
			GameObject.Destroy( item.gameObject ); 
		}		
	}	
	
	//------------------------------------------  Pooling item  -------------------------------------------//	
	
	public void RestoreItem( Item item )
	{
		// The pool object is found by name or created on first use, then cached until Clear.
		if( null == m_itemPool )
		{
			m_itemPool = GameObject.Find ( "ItemPool" );
			
			if( null == m_itemPool )
			{
				m_itemPool  = new GameObject ( "ItemPool" );
			}
			
			
			// This reset runs only when the cache was empty, so an existing ItemPool found by name
			// is also moved back to the origin.
			m_itemPool.transform.position = Vector3.zero;
			m_itemPool.transform.rotation = Quaternion.identity;
		}
		
		item.transform.parent = m_itemPool.transform;
		// Once deactivated, the item becomes reusable by GenerateItem for the same property ID.
		GameUtil.SetActiveGameObject ( item.gameObject, false );	
	}	
	
	/// <summary>
	/// Same steps as the single-item overload, applied to each element in order.
	/// </summary>
	public void RestoreItem( Item[] items )
	{
		if( null == m_itemPool )
		{
			m_itemPool = GameObject.Find ( "ItemPool" );
			
			if( null == m_itemPool )
			{
				m_itemPool  = new GameObject ( "ItemPool" );
			}
			
			
			m_itemPool.transform.position = Vector3.zero;
			m_itemPool.transform.rotation = Quaternion.identity;
		}

		for( int i = 0; i < items.Length; ++i )
		{
			Item item = items[i];
			item.transform.parent = m_itemPool.transform;
			GameUtil.SetActiveGameObject ( item.gameObject, false );
		}
	}	
	#endregion
}
