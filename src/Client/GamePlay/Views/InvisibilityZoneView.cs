/*
 * Plays zone effects while the local player, when it has invisibility, is inside one of two
 * trigger volumes: a blink volume and a permanent light volume. Enter and exit events on each
 * volume set a flag and call UpdateEffects. That method plays the radius effect when either flag
 * is set and lets the permanent light take priority over blink. Colliders are resolved to
 * AvatarView once each and cached, null results included.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Views.Utilities;
using Aftermath.Client.Views.Effects;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public class InvisibilityZoneView : MonoBehaviour
    {
	    [SerializeField]
	    private Effect _blinkEffect;
		[SerializeField]
		private Effect _perminantLightEffect;
		[SerializeField]
		private Effect _raidusEffect;

		[SerializeField]
		private ColliderEventDispatcher _blinkCollider;
		[SerializeField]
		private ColliderEventDispatcher _perminantLightCollider;
	    [SerializeField]
	    private float _blinkTriggerRadius;

	    private bool _inBlink;
		private bool _inPerminant;

	    private readonly Dictionary<Collider, AvatarView> _cache = new Dictionary<Collider, AvatarView>();

		private void Awake()
		{
			_blinkCollider.OnTriggerEnterEvent += OnBlinkEnter;
			_blinkCollider.OnTriggerExitEvent += OnBlinkExit;

			_perminantLightCollider.OnTriggerEnterEvent += OnPerminantEnter;
			_perminantLightCollider.OnTriggerExitEvent += OnPerminantExit;

			// The scale is twice the radius on every axis, e.g. a radius of 3 gives 6.
			var size = _blinkTriggerRadius * 2f;
			_blinkCollider.transform.localScale = new Vector3(size, size, size);
			// Both flags start false, so this stops every effect at startup.
			UpdateEffects();
		}

		private void OnPerminantExit(Collider col)
		{
            AvatarView avatar = CheckCache(col);
			if (CheckAvatar(avatar))
			{
				_inPerminant = false;
				UpdateEffects();
			}
		}

		private static bool CheckAvatar(AvatarView avatar)
		{
			// Other players and avatars without invisibility are ignored, so they never change the
			// flags.
			return avatar != null && avatar.IsLocalPlayer && avatar.HasInvisibility;
		}

		private void OnPerminantEnter(Collider col)
		{
            AvatarView avatar = CheckCache(col);
			if (CheckAvatar(avatar))
			{
				_inPerminant = true;
				UpdateEffects();
			}
		}

		private void OnBlinkExit(Collider col)
		{
            AvatarView avatar = CheckCache(col);
			if (CheckAvatar(avatar))
			{
				_inBlink = false;
				UpdateEffects();
			}
		}

		private void OnBlinkEnter(Collider col)
		{
            AvatarView avatar = CheckCache(col);
			if (CheckAvatar(avatar))
			{
				_inBlink = true;
				UpdateEffects();
			}
		}

	    private void UpdateEffects()
	    {
		    if (_inPerminant || _inBlink)
		    {
			    _raidusEffect.Play();
		    }
		    else
		    {
			    _raidusEffect.Stop();
		    }

			// Permanent light overrides blink: inside both volumes, only the permanent light and
			// radius effects play.
			if (_inPerminant)
			{
				_blinkEffect.Stop();
				_perminantLightEffect.Play();
			}
		    else
		    {
			    _perminantLightEffect.Stop();

				if (_inBlink)
				{
					_blinkEffect.Play();
				}
				else
				{
					_blinkEffect.Stop();
				}
		    }
	    }

		private AvatarView CheckCache(Collider col)
		{
			AvatarView result;
			
			// Null lookups are cached too, so a collider without AvatarView costs one GetComponent
			// call; the cache is never cleared.
			if (!_cache.TryGetValue(col, out result))
			{
				result = col.GetComponent<AvatarView>();
				_cache.Add(col, result);
			}

			return result;
		}
    }
}
