/*
 * Plays a two-pass burst of sprites driven by a JSON list of waves. Each wave gives path points,
 * start and end scale, a duration and a rotation. sendWave builds one sprite container per wave
 * per pass and adds it to the parent passed to the constructor. A main tween moves the container
 * along the path while scaling it, and a second tween fades it out partway. When the main tween
 * completes, disposeContainer releases the container and drops it from m_containers.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class RewardCoinExplosion : UIContainer
{
	private UIContainer m_parentContainer;

	private Array m_data;

	private Array m_containers;

	public RewardCoinExplosion(UIContainer p_parent)
		: base(true)
	{
		m_parentContainer = p_parent;
		_init();
	}

	private void _init()
	{
		// The resource must hold a JSON array of wave objects; it is decoded once and reused by
		// every sendWave call.
		Array data = (Array)(MiniJSON.MiniJSON.jsonDecode((Resources.Load("UIData/RewardCoinExplosion") as TextAsset).text) as ArrayList).ToArray();
		m_data = data;
		m_containers = new Array();
	}

	private void disposeContainer(UIContainer p_container)
	{
		p_container.dispose();
		// Skips removal if m_containers has been nulled, since a tween callback can arrive after
		// the array is gone.
		if (!RuntimeServices.EqualityOperator(null, m_containers))
		{
			m_containers.Remove(p_container);
		}
	}

	public virtual void sendWave()
	{
		Array waves = m_data;
		UIContainer parentContainer = m_parentContainer;
		// Two passes per call. Each pass adds 1 s on top of a random 0–2 s delay, so the second
		// pass starts on average one second later.
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < waves.length; j++)
			{
				Hashtable wave = waves[j] as Hashtable;
				Array points = (Array)(wave["points"] as ArrayList).ToArray();
				Array path = new Array();
				for (int k = 0; k < points.length; k++)
				{
					Hashtable point = points[k] as Hashtable;
					Vector2 position = Vector2.zero;
					// Coordinates are read with parseInt, so each point is stored as a whole
					// number.
					position.x = (float)UnityBuiltins.parseInt(point["x"].ToString());
					position.y = (float)UnityBuiltins.parseInt(point["y"].ToString());
					path.push(position);
				}
				UIRotateContainer container = new UIRotateContainer();
				UISprite sprite = new UISprite();
				sprite.width = 125f;
				sprite.height = 125f;
				container.width = 125f;
				container.height = 125f;
				container.addElement(sprite);
				parentContainer.addElement(container);
				// The container is parked at y −1000 until its delayed position tween takes over.
				container.y = -1000f;
				container.scale = (float)UnityBuiltins.parseFloat(wave["startScale"].ToString());
				float endScale = (float)UnityBuiltins.parseFloat(wave["endScale"].ToString());
				m_containers.push(container);
				float time = (float)UnityBuiltins.parseFloat(wave["time"].ToString());
				float delay = UnityEngine.Random.value * 2f + 1f * (float)i;
				float rotation = (float)UnityBuiltins.parseFloat(wave["rotation"].ToString());
				container.rotation = rotation;
				float p_tweenTime = time;
				float tweenDelay = delay;
				Hash[] p_from = new Hash[2]
				{
					new Hash
					{
						{
							"target",
							TargetVar.position
						},
						{
							"value",
							path
						}
					},
					new Hash
					{
						{
							"target",
							TargetVar.scale
						},
						{
							"value",
							endScale
						}
					}
				};
				container.tweenTo(p_tweenTime, tweenDelay, p_from, new ActionCallable<UIContainer>(disposeContainer), 2);
				// The fade starts halfway through plus the delay and lasts 18% of the duration.
				// With time 2 and delay 0.5 it runs from 1.5 s to 1.86 s, before the move ends at
				// 2.5 s.
				container.tweenTo(time * 0.18f, time * 0.5f + delay, new Hash[1]
				{
					new Hash
					{
						{
							"target",
							TargetVar.alpha
						},
						{
							"value",
							0f
						}
					}
				}, null, 2);
			}
		}
	}
}
