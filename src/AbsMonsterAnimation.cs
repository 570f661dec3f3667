/*
 * Base behaviour for monster animation events: Attack defaults to AttackPlayer, the other hooks do
 * nothing, and the force helpers push the parent's rigidbody backward.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

namespace DeformedSteelSpider
{
	public abstract class AbsMonsterAnimation : MonoBehaviour
	{
		public MonsterBase Monster;

		public virtual void Attack()
		{
			AttackPlayer();
		}

		public virtual void AttackPlayer()
		{
		}

		public virtual void PlaySFX()
		{
		}

		public virtual void Check4Hit()
		{
		}

		public virtual void Death()
		{
		}

		public virtual void Shoot()
		{
		}
		
		public virtual void AddForce(float force)
		{
			// Pushes along back plus up, two unit vectors at right angles, so a force of 10 gives
			// a vector about 14 long.
			transform.parent.GetComponent<Rigidbody>().AddForce((-transform.forward + transform.up) * force);
		}

		protected IEnumerator AddForceCoroutine( float force)
		{
			var rb = transform.parent.GetComponentInChildren<Rigidbody>();
			var forceDir = -transform.parent.forward.normalized;

			float speed = 8;
			float t = 0;

			if (rb == null)
				yield break;
			while (t < 1)
			{
				yield return new WaitForFixedUpdate();

				rb.velocity = forceDir * Mathf.Lerp(force, 0, MathUtilities.Sinerp(0, 1, t));
				// With speed 8 the push lasts about 1/8 second; at 0.02 s per fixed step, t
				// reaches 1.12 after 7 steps.
				t += Time.fixedDeltaTime * speed;

				yield return null;
			}
		}
	}
}
