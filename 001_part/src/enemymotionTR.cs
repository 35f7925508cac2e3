/*
 * Drives an Animator from the keyboard. Arrow keys and right Control set movement bools that
 * follow the key each frame, while letter keys raise one-shot action bools. Each action bool stays
 * raised until the layer 0 state matching it is current, and then this method lowers it. The order
 * within Update matters, because setting runs before clearing.
 */
using System;
using UnityEngine;

[Serializable]
public class enemymotionTR : MonoBehaviour
{
	public virtual void  Start()
	{
	}

	public virtual void  Update()
	{
		// The Animator is looked up on every frame, and nothing is cached between calls.
		var animator = (Animator)GetComponent(typeof(Animator));

		// Movement bools mirror key state: true while held, false on the frame the key is
		// released.
		if (Input.GetKey(KeyCode.UpArrow))
			animator.SetBool("walk", true);
		else
			animator.SetBool("walk", false);
		if (Input.GetKey(KeyCode.LeftArrow))
			animator.SetBool("walk_l", true);
		else
			animator.SetBool("walk_l", false);
		if (Input.GetKey(KeyCode.RightArrow))
			animator.SetBool("walk_r", true);
		else
			animator.SetBool("walk_r", false);
		if (Input.GetKey(KeyCode.DownArrow))
			animator.SetBool("walk_b", true);
		else
			animator.SetBool("walk_b", false);
		if (Input.GetKey(KeyCode.RightControl))
			animator.SetBool("run", true);
		else
			animator.SetBool("run", false);

		// These keys only set their bools to true, and nothing here sets them false on release, so
		// a tap stays latched until the matching state is reached below.
		if (Input.GetKey(KeyCode.A))
			animator.SetBool("atk01", true);
		if (Input.GetKey(KeyCode.S))
			animator.SetBool("atk02", true);
		if (Input.GetKey(KeyCode.D))
			animator.SetBool("atk03", true);
		if (Input.GetKey(KeyCode.F))
			animator.SetBool("atk04", true);
		if (Input.GetKey(KeyCode.G))
			animator.SetBool("atk05", true);
		if (Input.GetKey(KeyCode.Z))
			animator.SetBool("die", true);
		if (Input.GetKey(KeyCode.X))
			animator.SetBool("yarare", true);
		if (Input.GetKey(KeyCode.C))
			animator.SetBool("fuk_no", true);
		if (Input.GetKey(KeyCode.Q))
			animator.SetBool("abi01", true);
		if (Input.GetKey(KeyCode.W))
			animator.SetBool("abi02", true);
		if (Input.GetKey(KeyCode.E))
			animator.SetBool("emo01", true);
		// E raises both emo01 and sp01 in the same frame.
		if (Input.GetKey(KeyCode.E))
			animator.SetBool("sp01", true);
		if (Input.GetKey(KeyCode.R))
			animator.SetBool("emo02", true);
		if (Input.GetKey(KeyCode.J))
			animator.SetBool("jump", true);
		if (Input.GetKey(KeyCode.P))
			animator.SetBool("landing", true);
		if (Input.GetKey(KeyCode.M))
			animator.SetBool("oki", true);

		// Because clearing follows setting, holding A while already in attack.atk01 ends each
		// frame with atk01 false. After the animator leaves that state, a still-held A raises it
		// again.
		var info = animator.GetCurrentAnimatorStateInfo(0);

		if (info.IsName("attack.atk01"))
			animator.SetBool("atk01", false);
		if (info.IsName("attack.atk02"))
			animator.SetBool("atk02", false);
		if (info.IsName("attack.atk03"))
			animator.SetBool("atk03", false);
		if (info.IsName("attack.atk04"))
			animator.SetBool("atk04", false);
		if (info.IsName("attack.atk05"))
			animator.SetBool("atk05", false);
		if (info.IsName("damage.die"))
			animator.SetBool("die", false);
		if (info.IsName("damage.yarare"))
			animator.SetBool("yarare", false);
		if (info.IsName("damage.fuk_no_st"))
			animator.SetBool("fuk_no", false);
		if (info.IsName("action.abi01"))
			animator.SetBool("abi01", false);
		if (info.IsName("action.abi02"))
			animator.SetBool("abi02", false);
		if (info.IsName("action.emo01"))
			animator.SetBool("emo01", false);
		if (info.IsName("action.emo02"))
			animator.SetBool("emo02", false);
		if (info.IsName("action.sp01"))
			animator.SetBool("sp01", false);
		if (info.IsName("action.jump_st"))
			animator.SetBool("jump", false);
		// landing is lowered by any of three states, and fuk_no by its start state.
		if (info.IsName("damage.fuk_no_ed"))
			animator.SetBool("landing", false);
		if (info.IsName("action.jump_ed"))
			animator.SetBool("landing", false);
		if (info.IsName("attack.atk02_ed"))
			animator.SetBool("landing", false);
		if (info.IsName("damage.oki"))
			animator.SetBool("oki", false);
	}

	public virtual void  Main()
	{
	}
    public enemymotionTR() {}
}
