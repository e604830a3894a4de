/*
 * Runs a preview scene that shows two character models, Hito and Oni, side by side. Costume
 * dropdowns are filled from master data, and generated buttons fire animator triggers on both
 * models at once. Start wires the UI and clones template buttons, then waits for the
 * CharacterLoader, fills the dropdowns and requests the first load. Every dropdown change calls
 * OnCharaLoad. Its callback swaps the scene placeholders for the loaded models, hooks animation
 * events, face cameras and the item, disposes the previous set, and reapplies slider and toggle
 * values a frame later. All handlers act on whatever m_LoadedObjHito and m_LoadedObjOni point to,
 * and Update drives item visibility and a mouse-controlled orbit and zoom camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ChaseGame;

public class chara_anim_check : MonoBehaviour {

	[System.Serializable]
	private class Info {
		[SerializeField] public GameObject attackCollision;
		[SerializeField] public GameObject skill;

		public void AttackCollisionStart () {
			attackCollision.SetActive(true);
		}

		public void AttackCollisionEnd () {
			attackCollision.SetActive(false);
		}

		public void SkillStart () {
			skill.SetActive(true);
		}

		public void SkillEnd () {
			skill.SetActive(false);
		}

		/// <summary>
		/// Called once in Start after the first dropdown build, so both objects begin hidden until
		/// an animation event turns them on.
		/// </summary>
		public void Clear () {
			attackCollision.SetActive(false);
			skill.SetActive(false);
		}
    }


    /// <summary>
    /// Rotated by a left-button drag in Update; its X angle is kept within ±70 degrees.
    /// </summary>
    [SerializeField] private Transform m_CameraRoot;
    /// <summary>
    /// Only its local Z changes, by a right-button drag, clamped to the range 3 to 15.
    /// </summary>
    [SerializeField] private Transform m_MainCamera;
    /// <summary>
    /// Pointer enter and exit on this trigger set m_CameraMoveEnable, which gates only the
    /// left-drag rotation.
    /// </summary>
    [SerializeField] private EventTrigger m_EventTrigger;
    [SerializeField] private DropdownChara m_DropdownChara;
    [SerializeField] private Dropdown m_DropdownBodyHito;
    [SerializeField] private Dropdown m_DropdownBodyOni;
    [SerializeField] private Dropdown m_DropdownHeadAccHito;
    [SerializeField] private Dropdown m_DropdownHeadAccOni;
    [SerializeField] private Dropdown m_DropdownShoesHito;
    [SerializeField] private Dropdown m_DropdownShoesOni;
    [SerializeField] private Dropdown m_DropdownOthersHito;
    [SerializeField] private Dropdown m_DropdownOthersOni;
    [SerializeField] private Dropdown m_DropdownWeapon;
    [SerializeField] private Slider m_SliderCharaRotation;
    [SerializeField] private Text m_TextCharaRotation;
    [SerializeField] private Slider m_SliderAnimSpeed;
    [SerializeField] private Text m_TextAnimSpeed;
    [SerializeField] private Slider m_SliderRunSpeed;
    [SerializeField] private Text m_TextRunSpeed;
    [SerializeField] private Slider m_SliderDissolve;
    [SerializeField] private Text m_TextDissolve;
    [SerializeField] private Toggle m_ToggleItem;
    [SerializeField] private Toggle m_ToggleDissolve;
    [SerializeField] private Button m_ButtonAnimationHito;
    [SerializeField] private Button m_ButtonAnimationOni;
    [SerializeField] private Button m_ButtonAnimationCommon;
    [SerializeField] private Button m_ButtonAnimationEmote;
    /// <summary>
    /// Scene placeholders; they are shown when the loader returns no model, and their positions are
    /// where loaded models are placed.
    /// </summary>
    [SerializeField] private GameObject m_ObjHito;
    [SerializeField] private GameObject m_ObjOni;
    /// <summary>
    /// Optional; when it is null, the item setup in the load callback and the item visibility in
    /// Update are skipped.
    /// </summary>
    [SerializeField] private PlayerCharaItem m_PlayerItem;
    [SerializeField] private Info m_InfoOni;
    [SerializeField] private Info m_InfoHito;
    [SerializeField] private Camera m_CamHitoFace;
    [SerializeField] private Camera m_CamOniFace;

    private MasterDataManager m_Master;
    private CharacterLoader m_CharaLoader;
    /// <summary>
    /// The objects every animation, rotation, speed and dissolve handler acts on: either a loaded
    /// model or the matching placeholder.
    /// </summary>
    private GameObject m_LoadedObjHito;
    private GameObject m_LoadedObjOni;
    /// <summary>
    /// Its parity picks the first or second variant of the stand and move attacks. It is shared by
    /// both attack buttons and reset to 0 by every other animation button and by each completed
    /// load.
    /// </summary>
    private int m_AttackCombo;
    /// <summary>
    /// The model set accepted by the last load callback; it is disposed when a different set
    /// replaces it.
    /// </summary>
    private CharacterModels models;

    /// <summary>
    /// Each list runs parallel to its dropdown's options, so dropdown value i selects list entry i;
    /// the Update methods below rebuild both together.
    /// </summary>
    List<string> m_CharaBodyIdListHito = new List<string>();
	List<string> m_CharaBodyIdListOni = new List<string>();
	List<string> m_CharaHeadAccIdListHito = new List<string>();
	List<string> m_CharaHeadAccIdListOni = new List<string>();
	List<string> m_CharaShoesIdListHito = new List<string>();
	List<string> m_CharaShoesIdListOni = new List<string>();
	List<string> m_CharaOthersIdListHito = new List<string>();
	List<string> m_CharaOthersIdListOni = new List<string>();
	List<string> m_CharaWeaponIdList = new List<string>();

	/// <summary>
	/// Mouse position from the previous frame, used to compute drag deltas; Update writes it at the
	/// end of every frame.
	/// </summary>
	Vector3 mousePos = Vector3.zero;
    /// <summary>
    /// True after the first frame of a drag. The first frame only sets the flag, so a stale
    /// mousePos from before the press does not cause a jump.
    /// </summary>
    bool cameraMoveAngle;
    bool cameraMovePos;
    bool m_CameraMoveEnable;

    private IEnumerator Start() {
        // Hover tracking over the trigger area enables camera rotation only while the pointer is
        // inside it.
        var triggerEnter = new EventTrigger.Entry();
        triggerEnter.eventID = EventTriggerType.PointerEnter;
        triggerEnter.callback.AddListener(PointerEnter);
        m_EventTrigger.triggers.Add(triggerEnter);

        var triggerExit = new EventTrigger.Entry();
        triggerExit.eventID = EventTriggerType.PointerExit;
        triggerExit.callback.AddListener(PointerExit);
        m_EventTrigger.triggers.Add(triggerExit);

        m_Master = MasterDataManager.LoadMasterData();

        m_SliderCharaRotation.onValueChanged.AddListener(OnCharaRotation);
        // Labels show the slider's starting value, because onValueChanged does not fire until the
        // value actually changes.
        m_TextCharaRotation.text = m_SliderCharaRotation.value.ToString();

        m_SliderAnimSpeed.onValueChanged.AddListener(OnAnimSpeed);
        m_TextAnimSpeed.text = m_SliderAnimSpeed.value.ToString();

        m_SliderRunSpeed.onValueChanged.AddListener(OnRunSpeed);
        m_TextRunSpeed.text = m_SliderRunSpeed.value.ToString();

        m_SliderDissolve.onValueChanged.AddListener(OnDissolve);
        m_TextDissolve.text = m_SliderDissolve.value.ToString();

        m_ToggleItem.onValueChanged.AddListener(OnToggleItem);
        m_ToggleDissolve.onValueChanged.AddListener(OnToggleDissolve);

        //-----------
        // Button Instance
        //-----------
        InstanceAnimButton(m_ButtonAnimationCommon, "Idle");
        // Each InstanceAnimButton call clones the template button under the same parent, so clones
        // appear in call order beside the template.
        InstanceAnimButton(m_ButtonAnimationCommon, "Jump");
        InstanceAnimButton(m_ButtonAnimationCommon, "Sliding");
        InstanceAnimButton(m_ButtonAnimationCommon, "Stun");
        var btnDash = Instantiate(m_ButtonAnimationCommon, m_ButtonAnimationCommon.transform.parent);
        // SetAnimationTrigger resets the run-speed slider to 0 through ResetAnimationParameter, so
        // the Dash click then raises it back to 25 and sets the Run float before turning Dash on.
        btnDash.onClick.AddListener(() =>
        {
            SetAnimationTrigger("Idle");
            m_SliderRunSpeed.value = 25f;
            SetRunSpeed(25f);
            SetAnimationBool("Dash", true);
            m_AttackCombo = 0;
        });
        btnDash.GetComponentInChildren<Text>().text = "Dash";

        InstanceAnimButton(m_ButtonAnimationOni, "UniqueSkill");
        InstanceAnimButton(m_ButtonAnimationOni, "Skill");
        var btnStandAtk = Instantiate(m_ButtonAnimationOni, m_ButtonAnimationOni.transform.parent);
        btnStandAtk.onClick.AddListener(() =>
        {
            SetAnimationBool("Dash", false);

            // Alternates on each press: combo 0 plays StandAttack1, 1 plays StandAttack2, 2 plays
            // StandAttack1 again. The counter is shared with MoveAttack, so StandAttack then
            // MoveAttack gives StandAttack1 then MoveAttack2.
            if (m_AttackCombo % 2 == 0) {
                SetAnimationTrigger("StandAttack1");
            }
            else {
                SetAnimationTrigger("StandAttack2");
            }

            m_AttackCombo++;
        });
        btnStandAtk.GetComponentInChildren<Text>().text = "StandAttack";

        var btnMoveAtk = Instantiate(m_ButtonAnimationOni, m_ButtonAnimationOni.transform.parent);
        btnMoveAtk.onClick.AddListener(() =>
        {
            SetAnimationBool("Dash", false);

            if (m_AttackCombo % 2 == 0) {
                SetAnimationTrigger("MoveAttack1");
            }
            else {
                SetAnimationTrigger("MoveAttack2");
            }

            m_AttackCombo++;
        });
        btnMoveAtk.GetComponentInChildren<Text>().text = "MoveAttack";

        var btnJumpAtk = Instantiate(m_ButtonAnimationOni, m_ButtonAnimationOni.transform.parent);
        btnJumpAtk.onClick.AddListener(() =>
        {
            // Runs as a coroutine so the jump can start before the attack trigger follows.
            StartCoroutine(JumpAttack());
        });
        btnJumpAtk.GetComponentInChildren<Text>().text = "JumpAttack";


        InstanceAnimButton(m_ButtonAnimationHito, "Down");

        InstanceAnimButton(m_ButtonAnimationCommon, "Select");
        InstanceAnimButton(m_ButtonAnimationCommon, "Start");
        InstanceAnimButton(m_ButtonAnimationCommon, "Win");
        InstanceAnimButton(m_ButtonAnimationOni, "Lose");
        InstanceAnimButton(m_ButtonAnimationCommon, "Draw");
        InstanceAnimButton(m_ButtonAnimationCommon, "Disap");

        InstanceAnimButton(m_ButtonAnimationHito, "Skill003Idle");
        InstanceAnimButton(m_ButtonAnimationHito, "Skill003Jump");
        InstanceAnimButton(m_ButtonAnimationHito, "KeyPowerCharge");
        InstanceAnimButton(m_ButtonAnimationHito, "GateOpen");
        InstanceAnimButton(m_ButtonAnimationOni, "Skill002");
        InstanceAnimButton(m_ButtonAnimationOni, "Skill006Start");
        InstanceAnimButton(m_ButtonAnimationOni, "Skill006Fire");

        // Adds one button per emote row, in master-data order; each lambda captures its own emote
        // from the foreach.
        foreach (var emote in m_Master.Emote.param) {
            var btn = Instantiate(m_ButtonAnimationEmote, m_ButtonAnimationEmote.transform.parent);

            btn.onClick.AddListener(() => {
                Emote(emote.id);
            });

            // The id is padded to three digits, so id 7 with description "Wave" is labelled
            // "007:Wave".
            btn.GetComponentInChildren<Text>().text = emote.id.ToString("000") + ":" + emote.description;
        }

        // Templates are hidden only after all clones exist. The clones were copied while the
        // templates were active, so they stay visible.
        m_ButtonAnimationCommon.gameObject.SetActive(false);
        m_ButtonAnimationHito.gameObject.SetActive(false);
        m_ButtonAnimationOni.gameObject.SetActive(false);
        m_ButtonAnimationEmote.gameObject.SetActive(false);

        //-----------
        // Character Load
        //-----------
        m_CharaLoader = CharacterLoader.CreateInstance();
        // Until the first load finishes, handlers act on the placeholders.
        m_LoadedObjHito = m_ObjHito;
        m_LoadedObjOni = m_ObjOni;
        // The dropdowns and the load both need the loader ready, so everything below waits for it.
        yield return m_CharaLoader.CoWaitForReady();

        m_DropdownChara.OnChangeChara += OnDropdownCharaChange;
        // Must run before OnCharaLoad, which indexes the id lists by the dropdown values this call
        // sets up.
        ChangeCustomize(m_DropdownChara.CurrentCharaId);

        m_InfoHito.Clear();
        m_InfoOni.Clear();


        //-----------
        // Reload
        //-----------
        OnCharaLoad();
    }

    /// <summary>
    /// Waits one second of scaled time between the Jump and JumpAttack triggers, so the attack
    /// plays once the jump is under way.
    /// </summary>
    IEnumerator JumpAttack () {
        SetAnimationBool("Dash", false);
        SetAnimationTrigger("Jump");

        yield return new WaitForSeconds(1f);

        SetAnimationTrigger("JumpAttack");
    }

    void Emote (int id) {
        // GetComponent only looks at the root object. A root without PlayerCharaEmote, such as a
        // placeholder, plays no emote.
        GetPlayerCharaEmote(m_LoadedObjHito)?.PlayEmote(id, null);
        GetPlayerCharaEmote(m_LoadedObjOni)?.PlayEmote(id, null);

        // 終了系モーションが存在するエモートだった場合
        if (m_Master.Emote.param.Find(_item => _item.id == id).playType == EmotePlayType.Multi) {
            // A model without a body animator passes null, and CoEmoteEnd then stops at its first
            // null check.
            StartCoroutine(CoEmoteEnd(GetBodyAnimator(m_LoadedObjHito)));
            StartCoroutine(CoEmoteEnd(GetBodyAnimator(m_LoadedObjOni)));
        }
    }

    /// <summary>
    /// Watches one animator until the emote states finish one full play, then fires the idle
    /// trigger.
    /// </summary>
    IEnumerator CoEmoteEnd (Animator animator) {
        AnimatorStateInfo info;

        // The first frame is skipped because the emote trigger set by PlayEmote is only applied on
        // the next animator update. This loop ends on reaching an emote state, or when the animator
        // is gone because the model was swapped first.
        do {
            yield return null;

            if (animator == null) {
                yield break;
            }

            info = animator.GetCurrentAnimatorStateInfo(0);
        }
        while (info.fullPathHash != PlayerCharaStateKey.STATE_HASH_EMOTE1 &&
               info.fullPathHash != PlayerCharaStateKey.STATE_HASH_EMOTE2);

        while (true) {
            yield return null;

            if (animator == null) {
                yield break;
            }

            var nextInfo = animator.GetCurrentAnimatorStateInfo(0);

            // トランジション中はスキップ
            if (animator.IsInTransition(0)) {
                continue;
            }

            // Leaving the emote states by any other route, for example another button, ends the
            // coroutine without forcing idle.
            if (nextInfo.fullPathHash != PlayerCharaStateKey.STATE_HASH_EMOTE1 &&
                 nextInfo.fullPathHash != PlayerCharaStateKey.STATE_HASH_EMOTE2) {
                yield break;
            }

            // A normalizedTime above 1 means at least one full cycle of the emote state has
            // played.
            if (nextInfo.normalizedTime > 1f) {
                break;
            }
        }

        // アイドルに戻る
        animator.SetTrigger(PlayerCharaStateKey.TRIGGER_HASH_IDLE);
    }

    /// <summary>
    /// Rebuilds all nine dropdowns for the given character id. Each rebuild resets its selection to
    /// the first entry.
    /// </summary>
    private void ChangeCustomize (int idChange) {
        UpdateDropdownBody(m_DropdownBodyHito, m_CharaBodyIdListHito, m_Master, CharaEquipRole.Hito, idChange);
        UpdateDropdownBody(m_DropdownBodyOni, m_CharaBodyIdListOni, m_Master, CharaEquipRole.Oni, idChange);
        UpdateDropdownHeadAcc(m_DropdownHeadAccHito, m_CharaHeadAccIdListHito, m_Master, CharaEquipRole.Hito, idChange);
        UpdateDropdownHeadAcc(m_DropdownHeadAccOni, m_CharaHeadAccIdListOni, m_Master, CharaEquipRole.Oni, idChange);
        UpdateDropdownShoes(m_DropdownShoesHito, m_CharaShoesIdListHito, m_Master, CharaEquipRole.Hito, idChange);
        UpdateDropdownShoes(m_DropdownShoesOni, m_CharaShoesIdListOni, m_Master, CharaEquipRole.Oni, idChange);
        UpdateDropdownOthers(m_DropdownOthersHito, m_CharaOthersIdListHito, m_Master, CharaEquipRole.Hito, idChange);
        UpdateDropdownOthers(m_DropdownOthersOni, m_CharaOthersIdListOni, m_Master, CharaEquipRole.Oni, idChange);
        UpdateDropdownWeapon(m_DropdownWeapon, m_CharaWeaponIdList, m_Master, idChange);
    }

    /// <summary>
    /// The dropdown index is ignored; the character id is read from m_DropdownChara.CurrentCharaId.
    /// </summary>
    private void OnDropdownCharaChange(int idx) {
        ChangeCustomize(m_DropdownChara.CurrentCharaId);
        OnCharaLoad();
    }

	private void OnDropdownChange (int idx) {
        OnCharaLoad();
	}

    private void OnCharaLoad() {
        // Body, head, shoes and weapon lists are indexed directly, so each must hold at least one
        // option. Only the Others lists may be empty, in which case null is passed for that part.
        OnCharaLoad(m_DropdownChara.CurrentCharaId,
                    m_CharaBodyIdListHito[m_DropdownBodyHito.value],
                    m_CharaBodyIdListOni[m_DropdownBodyOni.value],
                    m_CharaHeadAccIdListHito[m_DropdownHeadAccHito.value],
                    m_CharaHeadAccIdListOni[m_DropdownHeadAccOni.value],
                    m_CharaShoesIdListHito[m_DropdownShoesHito.value],
                    m_CharaShoesIdListOni[m_DropdownShoesOni.value],
                    ((m_CharaOthersIdListHito.Count == 0) ? null : m_CharaOthersIdListHito[m_DropdownOthersHito.value]),
                    ((m_CharaOthersIdListOni.Count == 0) ? null : m_CharaOthersIdListOni[m_DropdownOthersOni.value]),
                    m_CharaWeaponIdList[m_DropdownWeapon.value]);
    }

    /// <summary>
    /// Builds the customize request and loads it into CharacterSlot.Sub01. The callback decides
    /// which objects the rest of this class drives.
    /// </summary>
    private void OnCharaLoad(int idxChara, string idHitoBody, string idOniBody, string idHitoHeadAcc, string idOniHeadAcc, string idHitoShoes, string idOniShoes, string idHitoOthers, string idOniOthers, string idWeapon) {
        //-----------
        // Reset Face Camera Position
        //-----------
        m_CamHitoFace.transform.SetParent(transform, true);
        // Face cameras are first moved back under this object, keeping their world pose, so they
        // are no longer children of the models that are about to be replaced.
        m_CamOniFace.transform.SetParent(transform, true);

        //-----------
        // Character Load
        //-----------
        var c = new CharacterModelCustomize();
        c.idHitoBody = idHitoBody;
        c.idHitoHeadAcc = idHitoHeadAcc;
        c.idHitoShoes = idHitoShoes;
        c.idHitoOthers = idHitoOthers;
        c.idOniBody = idOniBody;
        c.idOniHeadAcc = idOniHeadAcc;
        c.idOniShoes = idOniShoes;
        c.idOniOthers = idOniOthers;
        c.idOniWeapon = idWeapon;

        // The callback does nothing when it receives the set already held in models.
        m_CharaLoader.LoadAsync(CharacterSlot.Sub01, idxChara, c, (_models) => {
            if (models == _models) {
                return;
            }

            //-----------
            // Set Chara
            //-----------
            if (_models.HitoModel != null) {
                // A loaded model takes the placeholder's position, and the placeholder is hidden.
                // With no model, the placeholder is shown again and becomes the target.
                _models.HitoModel.transform.position = m_ObjHito.transform.position;
                m_ObjHito.SetActive(false);
                m_LoadedObjHito = _models.HitoModel;
            }
            else {
                m_ObjHito.SetActive(true);
                m_LoadedObjHito = m_ObjHito;
            }

            if (_models.OniModel != null) {
                _models.OniModel.transform.position = m_ObjOni.transform.position;
                m_ObjOni.SetActive(false);
                m_LoadedObjOni = _models.OniModel;
            }
            else {
                m_ObjOni.SetActive(true);
                m_LoadedObjOni = m_ObjOni;
            }

            //-----------
            // Set AnimEvent
            //-----------
            if (_models.HitoModel != null) {
                var animEvent = _models.HitoModel.GetComponentInChildren<PlayerCharaAnimEvent>();
                // New event handlers are added for each new model, binding them to this side's
                // Info objects.
                SetAnimeEvent(animEvent, m_InfoHito, _models.HitoModel);
            }

            if (_models.OniModel != null) {
                var animEvent = _models.OniModel.GetComponentInChildren<PlayerCharaAnimEvent>();
                SetAnimeEvent(animEvent, m_InfoOni, _models.OniModel);
            }

            //-----------
            // Set Face Camera
            //-----------
            if (_models.HitoModel != null) {
                // Takes the first descendant named exactly "Head".
                var headTransform = Array.Find(_models.HitoModel.GetComponentsInChildren<Transform>(), _t => _t.name.CompareTo("Head") == 0);
                // The rotation is set in world space before parenting, which keeps that world
                // rotation. The offset is then applied in the head's local space.
                m_CamHitoFace.transform.eulerAngles = new Vector3(0f, 180f, 0f);
                m_CamHitoFace.transform.SetParent(headTransform);
                m_CamHitoFace.transform.localPosition = new Vector3(-0.117f, 0.444f, 0.000f);
            }

            if (_models.OniModel != null) {
                var headTransform = Array.Find(_models.OniModel.GetComponentsInChildren<Transform>(), _t => _t.name.CompareTo("Head") == 0);
                m_CamOniFace.transform.eulerAngles = new Vector3(0f, 180f, 0f);
                m_CamOniFace.transform.SetParent(headTransform);
                m_CamOniFace.transform.localPosition = new Vector3(-0.117f, 0.444f, -0.000f);
            }

            //-----------
            // Reset Animation Combo
            //-----------
            m_AttackCombo = 0;

            //-----------
            // Set Chara Item
            //-----------
            if (_models.HitoModel != null && m_PlayerItem != null) {
                // Passing true includes inactive children, so a hidden "GameItem" node is still
                // found.
                var transformItem = Array.Find(_models.HitoModel.GetComponentsInChildren<Transform>(true), _item => _item.name.CompareTo("GameItem") == 0);

                if (transformItem != null) {
                    m_PlayerItem.SetItem(1, transformItem);
                }
                else {
                    m_PlayerItem.SetItem(0, null);
                }
            }


            //----------
            // Dispose
            //----------
            if (models != null) {
                // The old set is disposed only after the new models and cameras are in place.
                models.Dispose();
            }
            models = _models;

            // Slider and toggle values are reapplied one frame later so they reach the newly
            // loaded objects.
            StartCoroutine(CoDelaySetup());
        });
    }

    /// <summary>
    /// Re-runs each UI handler with the control's current value, so the new models match the panel.
    /// The dissolve toggle is applied before the dissolve position.
    /// </summary>
    private IEnumerator CoDelaySetup () {
        yield return null;

        OnCharaRotation(m_SliderCharaRotation.value);
        OnAnimSpeed(m_SliderAnimSpeed.value);
        OnRunSpeed(m_SliderRunSpeed.value);
        OnToggleDissolve(m_ToggleDissolve.isOn);
        OnDissolve(m_SliderDissolve.value);
        OnToggleItem(m_ToggleItem.isOn);
    }

    /// <summary>
    /// Routes the model's animation events to this side's Info objects and to its attack effect
    /// component.
    /// </summary>
    void SetAnimeEvent (PlayerCharaAnimEvent animEvent, Info info, GameObject obj) {
        // A Start status shows the attack collision; any other status hides it.
        animEvent.attackColliderEvent += (_status) => {
            if (_status == PlayerCharaAnimEvent.Status.Start) {
                info.AttackCollisionStart();
            }
            else {
                info.AttackCollisionEnd();
            }
        };
        animEvent.skillEvent += () => {
            info.SkillStart();
            // The skill object is shown by the event and hidden again by CoSkillOff.
            StartCoroutine(CoSkillOff(info));
        };
        animEvent.attackEffect += (_name) => {
            // The effect component is looked up on each event, so a model without one simply plays
            // no effect.
            var chaseEffect = obj.GetComponentInChildren<ChasePlayerAttackEffect>();

            if (chaseEffect != null) {
                chaseEffect.PlayEffect(_name);
            }
        };
    }

    /// <summary>
    /// Keeps the skill object active for two frames after the event, then hides it.
    /// </summary>
    IEnumerator CoSkillOff (Info info) {
        yield return null;
        yield return null;

        info.SkillEnd();
    }

    private void OnCharaRotation (float rotation) {
        m_TextCharaRotation.text = rotation.ToString();
        SetRot(m_LoadedObjHito.transform, rotation);
        SetRot(m_LoadedObjOni.transform, rotation);
    }

    /// <summary>
    /// Replaces only the Y angle and keeps X and Z; for example, 90 turns a model to face +X while
    /// keeping any tilt.
    /// </summary>
    void SetRot (Transform t, float rot) {
        var euler = t.eulerAngles;
        euler.y = rot;
        t.eulerAngles = euler;
    }

    private void OnAnimSpeed (float speed) {
        m_TextAnimSpeed.text = speed.ToString();

        SetAnimSpeed(m_LoadedObjHito, speed);
        SetAnimSpeed(m_LoadedObjOni, speed);
    }

    /// <summary>
    /// Applies the speed to every animator under the object, not just the body animator.
    /// </summary>
    void SetAnimSpeed (GameObject obj, float speed) {
        var animators = obj.GetComponentsInChildren<Animator>();

        foreach (var anim in animators) {
            anim.speed = speed;
        }
    }

    private void OnRunSpeed (float speed) {
        m_TextRunSpeed.text = speed.ToString();
        SetRunSpeed(speed);
    }

    /// <summary>
    /// Drives the animator float "Run" directly. The slider's own handler also calls this.
    /// </summary>
    private void SetRunSpeed (float speed) {
        SetAnimationFloat("Run", speed);
    }

    private void OnDissolve (float pos) {
        m_TextDissolve.text = m_SliderDissolve.value.ToString();
        // Transform.Find searches only direct children for "ADObject". Its world position is set
        // to (0, pos, 0) whatever the model's position.
        m_LoadedObjHito.transform.Find("ADObject").transform.position = new Vector3(0, pos, 0);
        m_LoadedObjOni.transform.Find("ADObject").transform.position = new Vector3(0, pos, 0);
    }

    private void OnToggleItem(bool on)
    {
        // The "Item" float is 1 when the toggle is on and 0 when it is off.
        SetAnimationFloat("Item", on ? 1 : 0);
    }

    private void OnToggleDissolve (bool on) {
        // Each side is switched independently; a model without the controller is skipped.
        var controller = m_LoadedObjHito.GetComponentInChildren<CharacterAdvancedDissolveController>();

        if (controller != null) {
            controller.SetEnable(on);
        }


        controller = m_LoadedObjOni.GetComponentInChildren<CharacterAdvancedDissolveController>();

        if (controller != null) {
            controller.SetEnable(on);
        }
    }

    /// <summary>
    /// Clones the template and gives the clone a handler that clears Dash, syncs the Item float
    /// with the toggle and fires the named trigger. The trigger call also zeroes the run speed, and
    /// the handler resets the attack combo.
    /// </summary>
    private void InstanceAnimButton(Button btnOrg, string animationName)
    {
        var btn = Instantiate(btnOrg, btnOrg.transform.parent);

        btn.onClick.AddListener(() =>
        {
            SetAnimationBool("Dash", false);
            SetAnimationFloat("Item", m_ToggleItem.isOn ? 1:0);
            SetAnimationTrigger(animationName);
            m_AttackCombo = 0;
        });

        btn.GetComponentInChildren<Text>().text = animationName;
    }

    /// <summary>
    /// Parameters are reset and triggers set on both models together. A missing body animator is
    /// skipped.
    /// </summary>
    void SetAnimationTrigger (string triggerName) {
        var bodyAnimator = GetBodyAnimator(m_LoadedObjHito);
        // Clearing every pending trigger first keeps one queued from an earlier click from firing
        // after this one.
        ResetAnimationParameter(bodyAnimator);
        bodyAnimator?.SetTrigger(triggerName);

        bodyAnimator = GetBodyAnimator(m_LoadedObjOni);
        ResetAnimationParameter(bodyAnimator);
        bodyAnimator?.SetTrigger(triggerName);
    }

    /// <summary>
    /// Despite the parameter name, sets a float parameter on both body animators, skipping any that
    /// is missing.
    /// </summary>
    void SetAnimationFloat (string triggerName, float val) {
        var bodyAnimator = GetBodyAnimator(m_LoadedObjHito);
        bodyAnimator?.SetFloat(triggerName, val);

        bodyAnimator = GetBodyAnimator(m_LoadedObjOni);
        bodyAnimator?.SetFloat(triggerName, val);
    }

    void SetAnimationBool (string triggerName, bool val) {
        var bodyAnimator = GetBodyAnimator(m_LoadedObjHito);
        bodyAnimator?.SetBool(triggerName, val);

        bodyAnimator = GetBodyAnimator(m_LoadedObjOni);
        bodyAnimator?.SetBool(triggerName, val);
    }

    /// <summary>
    /// Zeroes the run-speed slider and the Run float on every call, even when the animator is null.
    /// Because SetAnimationTrigger calls this once per model, that happens twice per trigger.
    /// </summary>
    void ResetAnimationParameter (Animator animator) {
        m_SliderRunSpeed.value = 0f;
        SetRunSpeed(0f);

        if (animator == null) {
            return;
        }

        foreach (var param in animator.parameters) {
            if (param.type == AnimatorControllerParameterType.Trigger) {
                animator.ResetTrigger(param.nameHash);
            }
        }
    }

    /// <summary>
    /// Lists body items that the master allows for this role, or for both roles (HitoOni), and for
    /// this character. The matching option names and ids are added in the same order.
    /// </summary>
    private void UpdateDropdownBody (Dropdown dropdown, List<string> idList, MasterDataManager master, CharaEquipRole role, int idChara) {
		idList.Clear();

		// Existing listeners are replaced, so repeated rebuilds do not stack OnDropdownChange
		// handlers.
		dropdown.onValueChanged.RemoveAllListeners();
		dropdown.onValueChanged.AddListener(OnDropdownChange);
		dropdown.enabled = false;
		dropdown.ClearOptions();
        var bodyEquipMaster = master.CharaBodyEquip;

		foreach (var item in master.CharaBody.param.Where(_item => {
            var bodyEquipParam = bodyEquipMaster.Find(_item.seriesId);

            if (bodyEquipParam.hitoOni != role && bodyEquipParam.hitoOni != CharaEquipRole.HitoOni) {
                return false;
            }

            if (!bodyEquipParam.isEquipChara(idChara)) {
                return false;
            }

            return true;
        }).OrderBy(_item => _item.isDefault ? 0 : BaseID.GetItemIdNo(_item.id))) {
			dropdown.options.Add(new Dropdown.OptionData(item.name));
			idList.Add(item.id);
		}

		dropdown.RefreshShownValue();
		// Selects the first entry, which is a default item whenever one passed the filter.
		dropdown.value = 0;

		dropdown.enabled = true;
	}

    /// <summary>
    /// Same filter, order and rebuild steps as UpdateDropdownBody, using the head-accessory tables.
    /// </summary>
    private void UpdateDropdownHeadAcc(Dropdown dropdown, List<string> idList, MasterDataManager master, CharaEquipRole role, int idChara)
    {
        idList.Clear();

        dropdown.onValueChanged.RemoveAllListeners();
        dropdown.onValueChanged.AddListener(OnDropdownChange);
        dropdown.enabled = false;
        dropdown.ClearOptions();
        var equipMaster = master.CharaHeadAccEquip;

        foreach (var item in master.CharaHeadAcc.param.Where(_item => {
            var equipParam = equipMaster.Find(_item.seriesId);

            if (equipParam.hitoOni != role && equipParam.hitoOni != CharaEquipRole.HitoOni) {
                return false;
            }

            if (!equipParam.isEquipChara(idChara)) {
                return false;
            }

            return true;
        }).OrderBy(_item => _item.isDefault ? 0 : BaseID.GetItemIdNo(_item.id)))
        {
            dropdown.options.Add(new Dropdown.OptionData(item.name));
            idList.Add(item.id);
        }

        dropdown.RefreshShownValue();
        dropdown.value = 0;

        dropdown.enabled = true;

    }

    /// <summary>
    /// Same as UpdateDropdownBody, using the CharaFoot and CharaFootEquip tables.
    /// </summary>
    private void UpdateDropdownShoes(Dropdown dropdown, List<string> idList, MasterDataManager master, CharaEquipRole role, int idChara)
    {
        idList.Clear();

        dropdown.onValueChanged.RemoveAllListeners();
        dropdown.onValueChanged.AddListener(OnDropdownChange);
        dropdown.enabled = false;
        dropdown.ClearOptions();
        var equipMaster = master.CharaFootEquip;

        foreach (var item in master.CharaFoot.param.Where(_item =>
        {
            var equipParam = equipMaster.Find(_item.seriesId);

            if (equipParam.hitoOni != role && equipParam.hitoOni != CharaEquipRole.HitoOni) {
                return false;
            }

            if (!equipParam.isEquipChara(idChara)) {
                return false;
            }

            return true;

        }).OrderBy(_item => _item.isDefault ? 0 : BaseID.GetItemIdNo(_item.id)))
        {
            dropdown.options.Add(new Dropdown.OptionData(item.name));
            idList.Add(item.id);
        }

        dropdown.RefreshShownValue();
        dropdown.value = 0;

        dropdown.enabled = true;

    }

    /// <summary>
    /// Same as UpdateDropdownBody, using the Others tables. This list can end up empty, which the
    /// parameterless OnCharaLoad handles.
    /// </summary>
    private void UpdateDropdownOthers(Dropdown dropdown, List<string> idList, MasterDataManager master, CharaEquipRole role, int idChara)
    {
        idList.Clear();

        dropdown.onValueChanged.RemoveAllListeners();
        dropdown.onValueChanged.AddListener(OnDropdownChange);
        dropdown.enabled = false;
        dropdown.ClearOptions();
        var equipMaster = master.CharaOthersEquip;

        foreach (var item in master.CharaOthers.param.Where(_item =>
        {
            var equipParam = equipMaster.Find(_item.seriesId);

            if (equipParam.hitoOni != role && equipParam.hitoOni != CharaEquipRole.HitoOni) {
                return false;
            }

            if (!equipParam.isEquipChara(idChara)) {
                return false;
            }

            return true;

        }).OrderBy(_item => _item.isDefault ? 0 : BaseID.GetItemIdNo(_item.id)))
        {
            dropdown.options.Add(new Dropdown.OptionData(item.name));
            idList.Add(item.id);
        }

        dropdown.RefreshShownValue();
        dropdown.value = 0;

        dropdown.enabled = true;

    }

    /// <summary>
    /// Weapons are filtered by character only, with no role check, and keep master-data order
    /// without sorting.
    /// </summary>
    private void UpdateDropdownWeapon(Dropdown dropdown, List<string> idList, MasterDataManager master, int idChara)
    {
        idList.Clear();

        dropdown.onValueChanged.RemoveAllListeners();
        dropdown.onValueChanged.AddListener(OnDropdownChange);
        dropdown.enabled = false;
        dropdown.ClearOptions();
        var weaponEquip = master.CharaWeaponEquip;

        foreach (var item in master.CharaWeapon.param)
        {
            if (weaponEquip.Find(item.seriesId).isEquipChara(idChara)) {
                dropdown.options.Add(new Dropdown.OptionData(item.name));
                idList.Add(item.id);
            }
        }

        dropdown.RefreshShownValue();
        dropdown.value = 0;

        dropdown.enabled = true;

    }

    /// <summary>
    /// Returns the Animator on the same object as the first PlayerCharaAnimEvent found under the
    /// root. It returns null when there is none, as with a placeholder, and callers then skip that
    /// side.
    /// </summary>
    Animator GetBodyAnimator (GameObject objRoot) {
        var animEvent = objRoot.GetComponentInChildren<PlayerCharaAnimEvent>();

        if (animEvent == null) {
            return null;
        }

        return animEvent.GetComponent<Animator>();
    }

    /// <summary>
    /// Same lookup as GetBodyAnimator, keyed on the CharacterFaceAnim component.
    /// </summary>
    Animator GetFaceAnimator(GameObject objRoot)
    {
        var animEvent = objRoot.GetComponentInChildren<CharacterFaceAnim>();

        if (animEvent == null) {
            return null;
        }

        return animEvent.GetComponent<Animator>();
    }

    PlayerCharaEmote GetPlayerCharaEmote (GameObject objRoot) {
        return objRoot.GetComponent<PlayerCharaEmote>();
    }

    /// <summary>
    /// Each frame updates item visibility from the Hito body animator, then applies mouse-drag
    /// camera input.
    /// </summary>
    private void Update () {
        //-----------
        // Set Chase Item Visible
        //-----------
        if (m_LoadedObjHito != null && m_PlayerItem != null) {
            var animator = GetBodyAnimator(m_LoadedObjHito);

            if (animator != null) {
                int stateHash;
                var info = animator.GetNextAnimatorStateInfo(0);

                if (info.length == 0f) {
                    info = animator.GetCurrentAnimatorStateInfo(0);
                }
                else if (!animator.IsInTransition(0)) {
                    info = animator.GetCurrentAnimatorStateInfo(0);
                }

                stateHash = info.fullPathHash;

                // The hash finally used is the current state's hash, read after the checks above.
                info = animator.GetCurrentAnimatorStateInfo(0);
                stateHash = info.fullPathHash;

                // The item is shown only when the current state is one that PlayerCharaStateKey
                // lists as holding the item and the item toggle is on.
                m_PlayerItem.Disp = PlayerCharaStateKey.IsAnimationHashHasItem(stateHash) && m_ToggleItem.isOn;
            }
        }


        //-----------
        // Camera
        //-----------
        if (Input.GetMouseButton(0) && m_CameraMoveEnable) {
            if (!cameraMoveAngle) {
                cameraMoveAngle = true;
            }
            else {
                // Each pixel moves the camera 0.2 degrees, so a 10-pixel drag to the right adds 2
                // degrees of yaw.
                var localPos = (Input.mousePosition - mousePos) * 0.2f;
                var angle = m_CameraRoot.transform.eulerAngles;

                angle.y += localPos.x;

                // eulerAngles reports X in the range 0 to 360, so 350 becomes -10 before the ±70
                // clamp. Without this, small upward tilts would clamp to 70.
                if (angle.x > 180f) {
                    angle.x -= 360;
                }

                angle.x = Mathf.Clamp(angle.x + localPos.y, -70f, 70f);

                m_CameraRoot.transform.eulerAngles = angle;
            }
        }
        else {
            cameraMoveAngle = false;
        }

        // Zoom has no pointer check and works anywhere on screen.
        if (Input.GetMouseButton(1)) {
            if (!cameraMovePos) {
                cameraMovePos = true;
            }
            else {
                // Each pixel of vertical drag moves 0.05 units, so 20 pixels upward adds 1 to Z,
                // kept within 3 to 15.
                var localPos = (Input.mousePosition - mousePos) * 0.05f;
                var pos = m_MainCamera.transform.localPosition;
                pos.z = Mathf.Clamp(pos.z + localPos.y, 3f, 15f);
                m_MainCamera.transform.localPosition = pos;
            }
        }
        else {
            cameraMovePos = false;
        }

        // Written every frame, even without a drag, so the next press measures from an up-to-date
        // position.
        mousePos = Input.mousePosition;
    }

    private void PointerEnter (BaseEventData evd) {
        m_CameraMoveEnable = true;
    }

    private void PointerExit (BaseEventData evd) {
        m_CameraMoveEnable = false;
    }

    /// <summary>
    /// Stores an animation name; its Invoke method has an empty body.
    /// </summary>
    class PlayAnimationEvent {
        string animationName;

        public PlayAnimationEvent (string animationName) {
            this.animationName = animationName;
        }

        public void Invoke () {
        }
    }
}
