/*
 * Streams falling coin images in batches. JSON wave descriptions become paths, and each sendWave
 * launches two passes of coins that move along them while spinning and scaling, then fade. Each
 * coin sits in its own rotating container inside the parent passed in. The container is tracked in
 * m_containers until its main tween completes and disposeContainer removes it. While start has set
 * playing, update launches a new batch whenever one container or none remains. stop halts further
 * batches, and dispose clears and nulls both arrays.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class RewardCoinWaterfall : UIContainer
{
	private Array m_containers;

	private Array m_data;

	private UIContainer m_parentContainer;

	private bool m_playing;

	public RewardCoinWaterfall(UIContainer p_parent)
		: base(true)
	{
		m_parentContainer = p_parent;
		_setup();
	}

	private void _setup()
	{
		Array data = (Array)(MiniJSON.MiniJSON.jsonDecode((Resources.Load("UIData/RewardCoinWaterfall") as TextAsset).text) as ArrayList).ToArray();
		m_data = data;
		m_containers = new Array();
	}

	private void disposeContainer(UIContainer p_container)
	{
		p_container.dispose();
		// dispose nulls m_containers, so a tween callback arriving later must check before
		// removing.
		if (!RuntimeServices.EqualityOperator(null, m_containers))
		{
			m_containers.Remove(p_container);
		}
	}

	public virtual void sendWave()
	{
		Array waves = m_data;
		UIContainer parentContainer = m_parentContainer;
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
					position.x = (float)UnityBuiltins.parseInt(point["x"].ToString());
					position.y = (float)UnityBuiltins.parseInt(point["y"].ToString());
					path.push(position);
				}
				UIRotateContainer container = new UIRotateContainer();
				UIImage coin = new UIImage();
				coin.image = "HUD/V2/Money";
				coin.height = 47f;
				coin.width = 50f;
				// The coin is offset 100 units left inside its container.
				coin.x = -100f;
				container.width = 50f;
				container.height = 47f;
				container.addElement(coin);
				parentContainer.addElement(container);
				container.y = -1000f;
				container.scale = (float)UnityBuiltins.parseFloat(wave["startScale"].ToString());
				float endScale = (float)UnityBuiltins.parseFloat(wave["endScale"].ToString());
				m_containers.push(container);
				float time = (float)UnityBuiltins.parseFloat(wave["time"].ToString());
				float spin = UnityEngine.Random.value;
				// One random value sets both direction and amount. At 0.5 or above the coin turns
				// +180 to +360 degrees; below it turns 0 to −180. For example, 0.75 gives 270 and
				// 0.25 gives −90.
				float rotation = spin * ((spin >= 0.5f) ? 2f : (-2f)) * 180f;
				float delay = UnityEngine.Random.value * 2f + 1f * (float)i;
				float p_tweenTime = time;
				float tweenDelay = delay;
				Hash[] p_from = new Hash[3]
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
							TargetVar.rotation
						},
						{
							"value",
							rotation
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
				// The fade lasts 40% of the duration and starts halfway plus the delay. With time
				// 2 and delay 0.5 it runs from 1.5 s to 2.3 s, while the move ends at 2.5 s.
				container.tweenTo(time * 0.4f, time * 0.5f + delay, new Hash[1]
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

	public virtual void start()
	{
		m_playing = true;
		base.visible = true;
	}

	public override void update()
	{
		base.update();
		// Each batch pushes two containers per wave, so a new batch starts only once nearly all of
		// the previous one is disposed. The null check covers update calls after dispose.
		if (!RuntimeServices.EqualityOperator(null, m_containers) && m_containers.length <= 1 && m_playing)
		{
			sendWave();
		}
	}

	/// <summary>
	/// Only blocks new batches and hides this container. Coins already launched live in the parent
	/// container and finish their tweens.
	/// </summary>
	public virtual void stop()
	{
		m_playing = false;
		base.visible = false;
	}

	public override void dispose(bool p_deep)
	{
		base.dispose(p_deep);
		m_containers.Clear();
		m_containers = null;
		m_data.Clear();
		m_data = null;
	}
}
