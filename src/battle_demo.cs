/*
 * Demo scene driver that loads six characters, hands their models to a cutscene manager and plays
 * start, goal, win, lose and draw cutscenes from UI buttons. Start builds the camera with
 * NopCameraInput, loads slot 1 from the dropdown and slots 2 to 6 with fixed ids one after
 * another, then initialises CutSceneMng and subscribes to its player events. loadFinish stays
 * false until all of that is done, and each demo button handler returns early before then. Each
 * handler stores a role in m_role, then SetModel or SetModelForRoleChange picks hito or oni models
 * per slot from m_Models and switches the stage environment to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using ChaseGame;

/// <summary>
/// Camera input that reports no reset press and zero on both axes, passed to the camera in place of
/// player controls.
/// </summary>
public class NopCameraInput : IChaseBattleCameraInput
{
    public bool IsResetCameraButtonOn()
    {
        return false;
    }

    public float GetHorizontal()
    {
        return 0.0f;
    }

    public float GetVertical()
    {
        return 0.0f;
    }
}

public class battle_demo : MonoBehaviour
{
    /// <summary>
    /// Its CurrentCharaId picks the character for slot 1, the 2nd-start cutscene label and the
    /// voice lines.
    /// </summary>
    [SerializeField]
    DropdownChara m_DropdownChara = null;
    /// <summary>
    /// The selected index n picks the RespawnPoint{n} object under Hito or Oni.
    /// </summary>
    [SerializeField]
    Dropdown m_DropdownPosition = null;
    CutSceneMng m_cutScene = null;
    PlayableDirector m_director = null;
    CameraHVBase m_Camera = null;
    /// <summary>
    /// Set only at the end of Start; guards every demo handler against running before models and
    /// cutscene exist.
    /// </summary>
    bool loadFinish = false;
    /// <summary>
    /// Decides whether ally slots get hito or oni models, which stage environment is shown and the
    /// voice character type.
    /// </summary>
    GameConstants.Role m_role = GameConstants.Role.HITO;

    /// <summary>
    /// Filled by CoChangeCharaId; SetModel reads all six slots, so it needs every load to have
    /// finished.
    /// </summary>
    Dictionary<CharacterSlot, CharacterModels> m_Models = new Dictionary<CharacterSlot, CharacterModels>();

    /// <summary>
    /// The camera is found first because loading slot 1 makes it look at that character. The
    /// dropdown is subscribed before loading, so a change during loading starts a separate reload
    /// of slot 1.
    /// </summary>
    IEnumerator Start()
    {
        m_Camera = FindObjectOfType<CameraHVBase>();
        var input = new NopCameraInput();
        m_Camera.Build(input);

        UJKAudio.LoadSfx(UJKAudio.SfxKind.COMMON, null);

        m_DropdownChara.OnChangeChara += OnChangeCharaId;

        // Each yield waits for that load to finish, so characters load one at a time.
        yield return CoChangeCharaId(CharacterSlot._1, m_DropdownChara.CurrentCharaId);
        yield return CoChangeCharaId(CharacterSlot._2, 2);
        yield return CoChangeCharaId(CharacterSlot._3, 3);
        yield return CoChangeCharaId(CharacterSlot._4, 4);
        yield return CoChangeCharaId(CharacterSlot._5, 5);
        yield return CoChangeCharaId(CharacterSlot._6, 1);

        // The scene must contain an object with this exact name, or the next line fails.
        GameObject cutSceneMng = GameObject.Find("CutSceneMng");
        m_cutScene = cutSceneMng.GetComponent<CutSceneMng>();
        m_cutScene.Init();
        m_cutScene.PlayerEvent += PlayerEvent;

        loadFinish = true;
    }

    void OnDestroy()
    {
        // If this object is destroyed before Start finishes, m_cutScene is still null here and
        // nothing was subscribed to it.
        if (m_cutScene != null)
            m_cutScene.PlayerEvent -= PlayerEvent;
        m_DropdownChara.OnChangeChara -= OnChangeCharaId;
    }


    /// <summary>
    /// Dropdown changes reload only slot 1; the other slots keep their fixed characters.
    /// </summary>
    void OnChangeCharaId(int idChara)
    {
        StartCoroutine(CoChangeCharaId(CharacterSlot._1, idChara));
    }

    /// <summary>
    /// Creates a loader, yields the callback receiver and reads its result after resuming,
    /// replacing any earlier models for the slot. Both models are then hidden; they reappear only
    /// through the cutscene assignments.
    /// </summary>
    IEnumerator CoChangeCharaId(CharacterSlot slot, int idChara)
    {
        var characterLoader = CharacterLoader.CreateInstance(null);
        var c = new CallbackReceiver<CharacterModels>();
        characterLoader.LoadAsync(slot, idChara, null, c.Callback);
        yield return c;
        m_Models[slot] = c.result;
        m_Models[slot].HitoModel.SetActive(false);
        m_Models[slot].OniModel.SetActive(false);
        // Only slot 1 moves the camera, onto its hito model.
        if(slot == CharacterSlot._1)
            m_Camera.LookExclusively(m_Models[slot].HitoModel.transform);
    }

    /// <summary>
    /// Voices only events for index 0 carrying the MY_TEAM_1P flag; other events are ignored
    /// silently. Change, RoleChangeHito and RoleChangeOni all play the same CHANGE1 line, and the
    /// character type comes from m_role at the time of the event.
    /// </summary>
    void PlayerEvent(int idx, CutSceneSignalPlayerMarker.TargetFlag flag, string eventName)
    {
        int idChara = m_DropdownChara.CurrentCharaId;
        UJKAudio.CharaType charaType = m_role == GameConstants.Role.HITO ? UJKAudio.CharaType.HITO : UJKAudio.CharaType.ONI;

        if (idx == 0 && flag.HasFlag(CutSceneSignalPlayerMarker.TargetFlag.MY_TEAM_1P))
        {
            switch (eventName)
            {
                case "Start":
                    UJKAudio.PlayCharaVox(UJKAudio.SLOT.CHARA1P, idChara, charaType, UJKAudio.CharaVoxKind.START1, 0);
                    return;
                case "Change":
                    UJKAudio.PlayCharaVox(UJKAudio.SLOT.CHARA1P, idChara, charaType, UJKAudio.CharaVoxKind.CHANGE1, 0);
                    return;
                case "Win":
                    UJKAudio.PlayCharaVox(UJKAudio.SLOT.CHARA1P, idChara, charaType, UJKAudio.CharaVoxKind.WIN1, 0);
                    return;
                case "Lose":
                    UJKAudio.PlayCharaVox(UJKAudio.SLOT.CHARA1P, idChara, charaType, UJKAudio.CharaVoxKind.LOSE1, 0);
                    return;
                case "Draw":
                    UJKAudio.PlayCharaVox(UJKAudio.SLOT.CHARA1P, idChara, charaType, UJKAudio.CharaVoxKind.DRAW1, 0);
                    return;
                case "RoleChangeHito":
                    UJKAudio.PlayCharaVox(UJKAudio.SLOT.CHARA1P, idChara, charaType, UJKAudio.CharaVoxKind.CHANGE1, 0);
                    return;
                case "RoleChangeOni":
                    UJKAudio.PlayCharaVox(UJKAudio.SLOT.CHARA1P, idChara, charaType, UJKAudio.CharaVoxKind.CHANGE1, 0);
                    return;
                default:
                    break;
            }

            // Reached only for unknown names, since every known case returns.
            Debug.LogWarning("unknow event name " + eventName);
        }
    }

    //プレイヤーのロールをセット
    void SetRole(GameConstants.Role role)
    {
        // Only stores the role; models and stage change when SetModel or SetModelForRoleChange
        // runs next.
        if (m_role == role)
        {
            return;
        }
        m_role = role;
    }

    /// <summary>
    /// _role is cast straight to GameConstants.Role, so the button must pass a valid enum value.
    /// </summary>
    public void OnStartDemo(int _role)
    {
        if (!loadFinish)
            return;

        GameConstants.Role role = (GameConstants.Role)_role;
        int position = m_DropdownPosition.value;
        Transform pos;
        if (role == GameConstants.Role.HITO)
        {
            // GameObject.Find returns null when the point is missing, which makes .transform
            // throw; the scene needs a point for every dropdown index.
            pos = GameObject.Find(string.Format("Hito/RespawnPoint{0}", position)).transform;
        }
        else
        {
            pos = GameObject.Find(string.Format("Oni/RespawnPoint{0}", position)).transform;
        }

        SetRole(role);
        // One ally shown, no rivals.
        SetModel(1, 0);
        // The cutscene is anchored at the respawn point and the camera looks at that point.
        m_cutScene.Play("GameStart", pos);
        m_Camera.LookExclusively(pos);
    }

    public void OnStartDemoHito2nd()
    {
        if (!loadFinish)
            return;

        int position = m_DropdownPosition.value;
        Transform pos = GameObject.Find(string.Format("Hito/RespawnPoint{0}", position)).transform;

        GameConstants.Role role = GameConstants.Role.HITO;

        SetRole(role);
        SetModel(1, 0);
        // The label depends on both the current character and the role.
        string key = CutSceneMng.GetStart2ndLabel(m_DropdownChara.CurrentCharaId, GameConstants.Role.HITO);

        m_cutScene.Play(key, pos);
        m_Camera.LookExclusively(pos);
    }
    public void OnStartDemoOni2nd()
    {
        if (!loadFinish)
            return;

        int position = m_DropdownPosition.value;
        Transform pos = GameObject.Find(string.Format("Oni/RespawnPoint{0}", position)).transform;

        GameConstants.Role role = GameConstants.Role.ONI;

        SetRole(role);
        SetModel(1, 0);
        string key = CutSceneMng.GetStart2ndLabel(m_DropdownChara.CurrentCharaId, GameConstants.Role.ONI);

        m_cutScene.Play(key, pos);
        m_Camera.LookExclusively(pos);
    }

    public void OnGoalDemo()
    {
        if (!loadFinish)
            return;

        // Goal is shown from the hito side with one ally.
        SetRole(GameConstants.Role.HITO);
        SetModel(1, 0);
        m_cutScene.Play("GameEndGoal");
    }

    public void OnWinDemo()
    {
        if (!loadFinish)
            return;

        SetRole(GameConstants.Role.HITO);
        // Win shows all three ally slots.
        SetModel(3, 0);
        m_cutScene.Play("GameEndWin");
    }

    public void OnLoseDemo()
    {
        if (!loadFinish)
            return;

        // Lose is shown from the oni side with one ally.
        SetRole(GameConstants.Role.ONI);
        SetModel(1, 0);
        m_cutScene.Play("GameEndLose");
    }

    public void OnDrawDemo(int _role)
    {
        if (!loadFinish)
            return;

        GameConstants.Role role = (GameConstants.Role)_role;

        SetRole(role);
        SetModel(1, 0);
        m_cutScene.Play("GameEndDraw");
    }

    /// <summary>
    /// Flips the stored role and swaps character 1's two models in the cutscene, with the stage to
    /// match. The next demo sets its own role again.
    /// </summary>
    public void OnChangeModel()
    {
        if (!loadFinish)
            return;

        if (m_role == GameConstants.Role.HITO)
        {
            SetRole(GameConstants.Role.ONI);
        }
        else
        {
            SetRole(GameConstants.Role.HITO);
        }
        SetModelForRoleChange();
    }

    /// <summary>
    /// Shows the first myTeamNum ally slots and the first rivalTeamNum enemy slots and clears the
    /// rest. Allies get the model for m_role and enemies the other one: with HITO and SetModel(3,
    /// 0), slots _1 to _3 get hito models and _4 to _6 get null. Every slot index is read from
    /// m_Models, even ones that end up null.
    /// </summary>
    void SetModel(int myTeamNum, int rivalTeamNum)
    {
        // The stage switcher is optional; without one only the models change.
        StageEnvSwitcher switcher = FindObjectOfType<StageEnvSwitcher>();
        var allyTeam = new CharacterSlot[] { CharacterSlot._1, CharacterSlot._2, CharacterSlot._3 };
        var enemyTeam = new CharacterSlot[] { CharacterSlot._4, CharacterSlot._5, CharacterSlot._6 };
        if (m_role == GameConstants.Role.HITO)
        {
            for (int i = 0; i < allyTeam.Length; i++)
            {
                var slot = allyTeam[i];
                m_cutScene.ChangeModel(i < myTeamNum ? m_Models[slot].HitoModel : null, null, (int)slot);
            }
            for (int i = 0; i < enemyTeam.Length; i++)
            {
                var slot = enemyTeam[i];
                m_cutScene.ChangeModel(i < rivalTeamNum ? m_Models[slot].OniModel : null, null, (int)slot);
            }

            if (switcher != null)
                switcher.Switch("hito");
        }
        else
        {
            for (int i = 0; i < allyTeam.Length; i++)
            {
                var slot = allyTeam[i];
                m_cutScene.ChangeModel(i < myTeamNum ? m_Models[slot].OniModel : null, null, (int)slot);
            }
            for (int i = 0; i < enemyTeam.Length; i++)
            {
                var slot = enemyTeam[i];
                m_cutScene.ChangeModel(i < rivalTeamNum ? m_Models[slot].HitoModel : null, null, (int)slot);
            }

            if (switcher != null)
                switcher.Switch("oni");
        }
    }

    /// <summary>
    /// Gives cutscene indices 0 and 1 both models of character 1, the current role's model first,
    /// and clears indices 2 to 5.
    /// </summary>
    void SetModelForRoleChange()
    {
        StageEnvSwitcher switcher = FindObjectOfType<StageEnvSwitcher>();

        if (m_role == GameConstants.Role.HITO)
        {
            m_cutScene.ChangeModel(m_Models[CharacterSlot._1].HitoModel, null, 0);
            m_cutScene.ChangeModel(m_Models[CharacterSlot._1].OniModel, null, 1);

            if (switcher != null)
                switcher.Switch("hito");
        }
        else
        {
            m_cutScene.ChangeModel(m_Models[CharacterSlot._1].OniModel, null, 0);
            m_cutScene.ChangeModel(m_Models[CharacterSlot._1].HitoModel, null, 1);

            if (switcher != null)
                switcher.Switch("oni");
        }
        m_cutScene.ChangeModel(null, null, 2);
        m_cutScene.ChangeModel(null, null, 3);
        m_cutScene.ChangeModel(null, null, 4);
        m_cutScene.ChangeModel(null, null, 5);
    }
}
