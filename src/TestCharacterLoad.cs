/*
 * Previews characters in slot Player1. The first load shows ID 1 in the Hito state and puts the
 * object named CharacterLayer at (0, 0.5, -7.5), turned 180 degrees around y. A coroutine then
 * reads keys each frame until Escape: left and right reload the previous or next ID within 1 to 5,
 * and up and down step the display state. ChangeDispMode applies the state to whatever models the
 * latest load delivered.
 */
using UnityEngine;
using System.Collections;

public class TestCharacterLoad : MonoBehaviour {

	private CharacterLoader	loader;
	private CharacterModels models;

	enum CharaDispState {
		Hito = 0,
		Oni,
		Ghost,

	}
	private CharaDispState state;

	int charaID = 1;

	Vector3 position;
	Quaternion rotation;
	void Start(){

		position = new Vector3(0, 0.5f, -7.5f);

		loader = CharacterLoader.CreateInstance( null );
		loader.LoadAsync( CharacterSlot.Player1, charaID, null, ( model ) => {
			models = model;
			state = CharaDispState.Hito;
			ChangeDispMode( state );

			var character_layer = GameObject.Find("CharacterLayer");
			character_layer.transform.localPosition = position;
			character_layer.transform.Rotate(new Vector3(0, 180, 0));
		} );
		StartCoroutine(CoUpdate());
	}
	IEnumerator CoUpdate(){
		while(!Input.GetKeyDown(KeyCode.Escape)){
			
			if(Input.GetKeyDown(KeyCode.LeftArrow)){
				if(charaID > 1){
					var character_layer = GameObject.Find("CharacterLayer");
					// The layer's placement is saved before the reload and written back in the
					// callback, so the layer keeps the placement it had before the load.
					position = character_layer.transform.localPosition;
					rotation = character_layer.transform.localRotation;
					charaID--;

					loader.LoadAsync( CharacterSlot.Player1, charaID, null, ( model ) => {
						models = model;
						var layer = GameObject.Find("CharacterLayer");
						layer.transform.localPosition = position;
						layer.transform.localRotation = rotation;

						ChangeDispMode( state );
					} );		
				}
			} else if(Input.GetKeyDown(KeyCode.RightArrow)){
				if(charaID < 5){
					var character_layer = GameObject.Find("CharacterLayer");
					position = character_layer.transform.localPosition;
					rotation = character_layer.transform.localRotation;
					charaID++;

					loader.LoadAsync( CharacterSlot.Player1, charaID, null, ( model ) => {
						models = model;

						var layer = GameObject.Find("CharacterLayer");
						layer.transform.localPosition = position;
						layer.transform.localRotation = rotation;

						ChangeDispMode( state );
					} );										
				}
			}


			// This is a separate if chain, so one frame can change both the ID and the state. The
			// state is clamped, so Up while in Hito does nothing.
			if(Input.GetKeyDown(KeyCode.UpArrow)){
				if(state > CharaDispState.Hito){
					state--;
					ChangeDispMode( state );
				}
			} else if(Input.GetKeyDown(KeyCode.DownArrow)){
				if(state < CharaDispState.Ghost){
					state++;
					ChangeDispMode( state );					
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Acts only once models is set. When both models exist, their local position and rotation are
	/// reset first; then Hito shows only HitoModel, Oni only OniModel, and Ghost hides both.
	/// </summary>
	void ChangeDispMode( CharaDispState mode ){
		if( models != null ){
			if( models.HitoModel != null
				&& models.OniModel != null )
			{
				models.HitoModel.transform.localPosition = Vector3.zero;
				models.OniModel.transform.localPosition = Vector3.zero;

				models.HitoModel.transform.localRotation = Quaternion.identity;
				models.OniModel.transform.localRotation = Quaternion.identity;				
			}


			switch( mode ){
			case CharaDispState.Hito:
				models?.HitoModel.SetActive( true );
				models?.OniModel.SetActive( false );
				break;

			case CharaDispState.Oni:
				models?.HitoModel.SetActive( false );
				models?.OniModel.SetActive( true );
				break;

			case CharaDispState.Ghost:
				models?.HitoModel.SetActive( false );
				models?.OniModel.SetActive( false );
				break;

			default:
				break;
			}
		}
	}
}
