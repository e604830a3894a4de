/*
 * Drives every UIShiny under contents from one place. Start gathers them into a list, and Play and
 * each setter send one change to all of them through Apply. Calls that arrive before Start find
 * the list null and do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UI.Effects;

public class ban_shiny_demo_control : MonoBehaviour {

	[SerializeField]
	GameObject	contents;

#pragma warning disable 414		// 宣言されたがその値は使用されていません
	List<UIShiny>	list;
#pragma warning restore 414

	void Start() {
		list = contents.GetComponentsInChildren<UIShiny>().ToList();
	}

	public void Play(){
		Apply(( c ) => {
			c.Play();
		});
	}

	public void SetEffectFactor( float value ){
		Apply( ( c ) => {
			c.effectFactor = value;
		});
	}

	public void SetWidth( float value ){
		Apply( ( c ) => {
			c.width = value;
		});
	}

	public void SetSoftness( float value ){
		Apply( ( c ) => {
			c.softness = value;
		});
	}

	public void SetRotation( float value ){
		Apply( ( c ) => {
			c.rotation = value;
		});
	}

	public void SetBrightness( float value ){
		Apply( ( c ) => {
			c.brightness = value;
		});
	}

	public void SetGloss( float value ){
		Apply( ( c ) => {
			c.gloss = value;
		});
	}

	public void SetDuration( float value ){
		Apply( ( c ) => {
			// Timing and looping settings live on each component's player, not on the component
			// itself.
			c.player.duration = value;
		});
	}

	public void SetLoopDelay( float value ){
		Apply( ( c ) => {
			c.player.loopDelay = value;
		});
	}

	public void SetLoop( bool value ){
		Apply( ( c ) => {
			c.player.loop = value;
		});
	}

	public void SetEffectArea( int value ){
		// An int that names no EffectArea member falls back to the zero value, so 99 becomes
		// (EffectArea)0; the choice is made once, before the loop.
		EffectArea effectArea = ( !System.Enum.IsDefined(typeof(EffectArea), value) ) ? 0 : (EffectArea)value;
		Apply( ( c ) => {
			c.effectArea = effectArea;
		});
	}

	public void SetUpdateMode( int value ){
		var updateMode = ( !System.Enum.IsDefined(typeof(UpdateMode), value) ) ? 0 : (UpdateMode)value;
		Apply( ( c ) => {
			c.player.updateMode = updateMode;
		});
	}

	void Apply( System.Action<UIShiny> action ){
		list?.ForEach( action );
	}

}
