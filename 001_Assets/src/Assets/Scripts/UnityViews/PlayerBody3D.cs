/*
 * Builds a player model from the GenericPlayer prefab, collects its skeleton bones, and dresses it
 * through a Body whose six sections have one responder each. The constructor runs initBody, then
 * registers the sections, then adds the items from the player's gear. bindBones remaps the skinned
 * meshes of a loaded part onto this skeleton by bone name. unload deletes the model and drops all
 * references.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PlayerBody3D
{
	/// <summary>
	/// Kept so refreshPlayerBody3D can ask the body to redo the jersey.
	/// </summary>
	private Bodyitem m_jerseyItem;

	public PlayerBody3D(Root3D p_root3D, Player p_player)
	{
        var lt = this;
		m_root3D = p_root3D;
		m_player = p_player;
        lt.init();
	}

	public virtual void unload() 
	{
		m_body.unload();

		m_gameObject.transform.parent = null;

		m_root3D.deleteObject(m_gameObject);
		
		m_gameObject = null;
	
		m_root3D = null;

		m_player = null;

		m_bones = null;

		m_body = null;
	}

	/// <summary>
	/// Linear scan that returns the first bone with this exact name, or null when none matches.
	/// </summary>
	public virtual Transform getBoneByName(String p_name)
	{
		int i = 0;
		Transform[] bones = this.m_bones;
		int length = bones.Length;
		for (; i < length; i++)
		{
			if (bones[i].name == p_name)
			{
				return bones[i];
			}
		}
		
		
		return null;
	}

	public virtual void bindBones(GameObject p_gameObject)
	{
		IEnumerable meshes = p_gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
		
		foreach (SkinnedMeshRenderer mesh in meshes)
		{
			// Each mesh bone is replaced by the same-named bone of this skeleton; a name with no
			// match becomes null.
			int count = mesh.bones.Length;
			
			Transform[] newBones = new Transform[count];
			
			for (int i = 0; i < count; i ++)
			{
				newBones[i] = getBoneByName(mesh.bones[i].name);
			}
			
			mesh.bones = newBones;

			// Meshes keep updating their bounds while off screen.
			mesh.updateWhenOffscreen = true;
		}
	}
	
	public virtual void refreshPlayerBody3D()
	{
		if (m_jerseyItem != null)
		{
			m_body.refreshBodyitem(m_jerseyItem);
		}
	}
	
	public virtual GameObject gameObject
	{
		get { return m_gameObject; }
	}

	public virtual Player player
	{
		get { return m_player; }
	}

	public virtual Root3D root3D
	{
		get { return m_root3D; }
	}

	private void init()
	{	
		var lt = this;
		lt.initBody();

		m_body = new Body();
		
		m_body.regSection(new Bodysection(Bodysection.SKIN, new SkinResponser(this)));
		
		m_body.regSection(new Bodysection(Bodysection.JERSEY, new JerseyResponser(this)));
		
		m_body.regSection(new Bodysection(Bodysection.HAIR, new HairResponser(this)));
		
		m_body.regSection(new Bodysection(Bodysection.HEADGEAR, new GearResponser(this)));
		
		m_body.regSection(new Bodysection(Bodysection.ARMGEAR, new GearResponser(this)));
		
		m_body.regSection(new Bodysection(Bodysection.FEETGEAR, new GearResponser(this)));
		
		lt.apply();
	}

	private void apply()
	{
		// Skin and jersey are always added, and items are added only after all six sections are
		// registered.
		m_jerseyItem = new Bodyitem(Bodyitem.JERSEY);
		
		m_body.addBodyitem(new Bodyitem(Bodyitem.SKIN));
		
		m_body.addBodyitem(m_jerseyItem);

		if (m_player.vo.headGear != null)
		{
			m_body.addBodyitem(new Bodyitem(m_player.vo.headGear));
		}


		// Hair is added when there is no headgear or when the headgear's model id is 2. Shoes are
		// the default when there is no feet gear.
		if (null == m_player.vo.headGear || 2 == m_player.vo.headGear.modelId)
		{
			m_body.addBodyitem(new Bodyitem(Bodyitem.HAIR));
		}
		
		if (m_player.vo.armGear != null)
		{
			m_body.addBodyitem(new Bodyitem(m_player.vo.armGear));
		}
		
		if (m_player.vo.feetGear != null)
		{
			m_body.addBodyitem(new Bodyitem(m_player.vo.feetGear));
		}
		else
		{
			m_body.addBodyitem(new Bodyitem(Bodyitem.SHOES));
		}
	}

	private void initBody()
	{
		m_gameObject = m_root3D.createFromResource("Prefabs/GenericPlayer");

		m_gameObject.transform.parent = m_root3D.transform;
		
		Component[] transforms = m_gameObject.GetComponentsInChildren(typeof(Transform));
		
		Transform bone = null;

		foreach (Transform transform in transforms)
		{
			// The prefab must contain a transform tagged Bone; the first one found becomes the
			// skeleton root.
			if (transform.tag == "Bone")
			{
				bone = transform;
				
				break;
			}
		}
		
		transforms = bone.GetComponentsInChildren(typeof(Transform));
		
		// The root goes at index 0, followed by the transforms under it that
		// GetComponentsInChildren returns.
		m_bones = new Transform[transforms.Length + 1];

		m_bones[0] = bone;

		int i = 0;
		
		for (; i < transforms.Length; i++)
		{
			m_bones[i + 1] = transforms[i] as Transform;
		}
	}

	private Player m_player;

	private Root3D m_root3D;

	private GameObject m_gameObject;

	private Transform[] m_bones;
	
	private Body m_body;
}
