/*
 * Builds and runs the dialog shown at the end of a level. The constructor creates the view from a
 * resource and caches the experience-bar mesh and its texture x range. SetInfo fills the labels
 * for a win, a loss or any other status, hides unused parts by scaling them to zero, and sets up
 * an experience animation. Core is meant to be called repeatedly: it updates the continue button
 * and moves the bar one step until the pending experience runs out. Show and Hide move the view
 * along z instead of disabling it.
 */
using Godot;

namespace ZG;

[System.Serializable]


public class LevelEndDialog
{

    //===== Main Data for game logic
    private LevelEndContinueButton _continueButton;
    /// <summary>
    /// Root of the dialog; every child element is reached by name through Find on this transform.
    /// </summary>
    private Transform _levelEndDialogView;
    private bool _isShow;
    /// <summary>
    /// Experience inside the current level as currently shown by the animation, not a lifetime
    /// total.
    /// </summary>
    private int _currentExp;
    /// <summary>
    /// Experience still waiting to be animated; it counts down to zero in UpdateExpBar.
    /// </summary>
    private int _expToAdd;
    private int _currentExpLevel;
    /// <summary>
    /// Amount moved per Core call, set in SetInfo to the pending total divided by ADD_EXP_FRAMES
    /// (60) and at least 1. For example, 150 gives 2 per call and takes 75 calls, while 30 gives 1
    /// per call and takes 30 calls.
    /// </summary>
    private int _addExpStep;
    /// <summary>
    /// Mesh of the bar's fill, edited in place; its vertices and UVs are rewritten on every redraw.
    /// </summary>
    private Mesh _EXPBarInner;
    /// <summary>
    /// The UV x bounds are read once in the constructor, and the fill's texture edge is placed
    /// between them by progress.
    /// </summary>
    private float _EXPBarInnerUVXMAX;
    private float _EXPBarInnerUVXMIN;

    //====== Const data

    [System.NonSerialized]
    private static int ADD_EXP_FRAMES = 60;
    /// <summary>
    /// Width of the bar in mesh units. The moving edge sits at +half this width at zero progress
    /// and at -half at a full level.
    /// </summary>
    [System.NonSerialized]
    private static float EXP_BAR_LENGTH = 263f;

    /// <summary>
    /// _isShow starts false, but the constructor does not move the view, so it stays where the
    /// resource places it until Show or Hide is called.
    /// </summary>
    public LevelEndDialog()
    {
        //--- instantiate main UI
        _levelEndDialogView = (Object.Instantiate(Resources.Load(InLevelUIData.IN_LEVEL_END_DIALOG_RESOURCE_PATH)) as GameObject).transform;

        _continueButton = new LevelEndContinueButton(_levelEndDialogView.Find("ContinueButton"));
        _EXPBarInner =((_levelEndDialogView.Find("EXPInner").GetComponent(typeof(MeshFilter))) as MeshFilter).mesh;
        // UV entries 0 and 1 hold the empty and full x limits that UpdateExpBarGraphic later
        // interpolates between.
        _EXPBarInnerUVXMIN = _EXPBarInner.uv[0].x;
        _EXPBarInnerUVXMAX = _EXPBarInner.uv[1].x;
        _isShow = false;
    }
    //----------------------------------------


    public virtual void Core()
    {
        // The button is updated first and the bar animation advances afterwards, one step per
        // call.
        _continueButton.Core();
        UpdateExpBar();
    }
    //----------------------------
    public virtual void Hide()
    {
        // Hiding only pushes the view to CAMERA_INVISIBLE_Z; the object and its children stay
        // active.
        _isShow = false;
        Vector3 position = _levelEndDialogView.position;
        position.z = GlobalVars.CAMERA_INVISIBLE_Z;
        _levelEndDialogView.position = position;
    }

    //----------------------------
    public virtual void Show()
    {
        // z = 0 brings the view back into camera range.
        _isShow = true;
        Vector3 position = _levelEndDialogView.position;
        position.z = 0;
        _levelEndDialogView.position = position;
    }

    //---------------------------------
    public virtual void SetInfo(int status, int addEXP, int addSoftCoin, int comboEXP)
    {
        // Each status branch changes only some elements and never restores scale or position.
        // Calling SetInfo twice on the same instance can therefore keep parts hidden or moved from
        // the first call.
        if(status == LevelManager.LEVEL_END_WIN)
        {
            CommonMenuUIData.SetupStoreFrameTitleFrontText(_levelEndDialogView.Find("TitleText"),CommonMenuUIData.LEVEL_WIN_TEXT_ID);
            // Scaling to zero hides an element while keeping it in place, so later Find calls and
            // position copies still work.
            _levelEndDialogView.Find("LoseFigure").localScale = Vector3.zero;       
            (_levelEndDialogView.Find("MonsterText").GetComponent(typeof(TextMesh)) as TextMesh).text = "+"+addEXP.ToString();
            (_levelEndDialogView.Find("ComboText").GetComponent(typeof(TextMesh)) as TextMesh).text = "+"+comboEXP.ToString();
            (_levelEndDialogView.Find("MoneyText").GetComponent(typeof(TextMesh)) as TextMesh).text = "+"+addSoftCoin.ToString();
            // For challenge levels the title is replaced and a score line is shown, and the
            // monster and combo rows are hidden.
            if (MonoBasicLevel.levelManager.GetLevelType() == LevelDesign.CHALLENGE_LEVEL_TYPE)// special level for CHALLENGE MODE
            {
                //...For infinite challenge it is a bit different from normal level, some of title text has to modify
                CommonMenuUIData.SetupStoreFrameTitleFrontText(_levelEndDialogView.Find("TitleText"),CommonMenuUIData.LEVEL_INFINITE_END_TEXT_ID);
                CommonMenuUIData.SetupStoreFrameTitleFrontTextDirectly(_levelEndDialogView.Find("ScoreText"), LocalizationGeneralLogicData.GetTextByID(CommonMenuUIData.INFINITE_SCORE_END_TEXT_ID)+MonoBasicLevel.levelManager.GetLevelDesign().GetChallengeScore());
                // The high score is stored only when it is strictly beaten. An equal score counts
                // as no record, and the record text is hidden.
                if(MonoBasicLevel.levelManager.GetLevelDesign().GetChallengeScore() > LevelGeneralLogic_V4.GetInfiniteChallengeLevelHighScore())
                {
                    LevelGeneralLogic_V4.SetInfiniteChallengeLevelHighScore(MonoBasicLevel.levelManager.GetLevelDesign().GetChallengeScore());
                    CommonMenuUIData.SetupStoreFrameTitleFrontText(_levelEndDialogView.Find("RecordText"), CommonMenuUIData.INFINITE_RECORD_END_TEXT_ID);
                }else
                {
                    _levelEndDialogView.Find("RecordText").localScale = Vector3.zero;
                }
                // The monster and combo texts filled in above are hidden here, but their values
                // still count toward the experience added below.
                _levelEndDialogView.Find("Monster").localScale = Vector3.zero;
                _levelEndDialogView.Find("MonsterXP").localScale = Vector3.zero;
                _levelEndDialogView.Find("MonsterText").localScale = Vector3.zero;
                _levelEndDialogView.Find("ComboText").localScale = Vector3.zero;
                _levelEndDialogView.Find("Combo").localScale = Vector3.zero;
                _levelEndDialogView.Find("ComboXP").localScale = Vector3.zero;
            }else
            {
                // A normal win shows no score or record lines.
                _levelEndDialogView.Find("ScoreText").localScale = Vector3.zero;
                _levelEndDialogView.Find("RecordText").localScale = Vector3.zero;
            }
        }else if(status == LevelManager.LEVEL_END_LOSE)
        {
            // On a loss the combo row is hidden and the money row is moved up into its place.
            CommonMenuUIData.SetupStoreFrameTitleFrontText(_levelEndDialogView.Find("TitleText"), CommonMenuUIData.LEVEL_LOSE_TEXT_ID);
            _levelEndDialogView.Find("WinFigure").localScale = Vector3.zero;
            _levelEndDialogView.Find("ScoreText").localScale = Vector3.zero;
            _levelEndDialogView.Find("RecordText").localScale = Vector3.zero;
            (_levelEndDialogView.Find("MonsterText").GetComponent(typeof(TextMesh)) as TextMesh).text = "+" + addEXP.ToString();
            _levelEndDialogView.Find("ComboText").localScale = Vector3.zero;
            _levelEndDialogView.Find("Combo").localScale = Vector3.zero;
            _levelEndDialogView.Find("ComboXP").localScale = Vector3.zero;
            (_levelEndDialogView.Find("MoneyText").GetComponent(typeof(TextMesh)) as TextMesh).text = "+" + addSoftCoin.ToString();
            // The combo row's positions are copied onto the money row's elements, which closes the
            // gap left by the hidden combo row.
            _levelEndDialogView.Find("MoneyText").localPosition = _levelEndDialogView.Find("ComboText").localPosition;
            _levelEndDialogView.Find("Money").localPosition = _levelEndDialogView.Find("Combo").localPosition;
            _levelEndDialogView.Find("SoftCoin").localPosition = _levelEndDialogView.Find("ComboXP").localPosition;
        }
        else
        {
            // Any status other than win or lose uses the offline title and the same layout as a
            // loss.
            CommonMenuUIData.SetupStoreFrameTitleFrontText(_levelEndDialogView.Find("TitleText"), CommonMenuUIData.OFF_LINE_TEXT_ID);
            _levelEndDialogView.Find("WinFigure").localScale = Vector3.zero;
            _levelEndDialogView.Find("ScoreText").localScale = Vector3.zero;
            _levelEndDialogView.Find("RecordText").localScale = Vector3.zero;
            (_levelEndDialogView.Find("MonsterText").GetComponent(typeof(TextMesh)) as TextMesh).text = "+" + addEXP.ToString();
            _levelEndDialogView.Find("ComboText").localScale = Vector3.zero;
            _levelEndDialogView.Find("Combo").localScale = Vector3.zero;
            _levelEndDialogView.Find("ComboXP").localScale = Vector3.zero;
            (_levelEndDialogView.Find("MoneyText").GetComponent(typeof(TextMesh)) as TextMesh).text = "+" + addSoftCoin.ToString();
            _levelEndDialogView.Find("MoneyText").localPosition = _levelEndDialogView.Find("ComboText").localPosition;
            _levelEndDialogView.Find("Money").localPosition = _levelEndDialogView.Find("Combo").localPosition;
            _levelEndDialogView.Find("SoftCoin").localPosition = _levelEndDialogView.Find("ComboXP").localPosition;
        }
        // All five texts get the same colour whether or not they are hidden.
        _levelEndDialogView.Find("ScoreText").renderer.material.SetColor("_Color",CommonMenuUIData.BLUE_COLOR_1);
        _levelEndDialogView.Find("RecordText").renderer.material.SetColor("_Color",CommonMenuUIData.BLUE_COLOR_1);
        _levelEndDialogView.Find("MonsterText").renderer.material.SetColor("_Color",CommonMenuUIData.BLUE_COLOR_1);
        _levelEndDialogView.Find("ComboText").renderer.material.SetColor("_Color",CommonMenuUIData.BLUE_COLOR_1);
        _levelEndDialogView.Find("MoneyText").renderer.material.SetColor("_Color",CommonMenuUIData.BLUE_COLOR_1);

        (_levelEndDialogView.Find("LVText").renderer as MeshRenderer).material.SetColor("_Color", Color.white);
        (_levelEndDialogView.Find("EXPText").renderer as MeshRenderer).material.SetColor("_Color", Color.white);

        // The animation starts from the player's stored level and the progress toward the next
        // level.
        _currentExpLevel = PlayerGeneralLogic.GetEXPLevel();
        _expToAdd = addEXP + comboEXP;
        _currentExp = PlayerGeneralLogic.GetEXPForNextLevel();
        // The added amount is capped at what completes the current level, plus one full next level
        // if the player is below the last level. So the bar rises at most one level. Example:
        // level needs 100 and progress is 70, next needs 200, so the cap is 230 and 500 earned
        // animates as 230.
        int checkExpToAdd = PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel] - _currentExp;
        if(_currentExpLevel < PlayerGeneralLogicData.EXP_LEVEL_MAX - 1)
        {
            checkExpToAdd = checkExpToAdd + PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel+1];
        }
        _expToAdd = (_expToAdd <= checkExpToAdd)? _expToAdd : checkExpToAdd;
        //===
        _addExpStep = _expToAdd/ADD_EXP_FRAMES;
        if(_addExpStep < 1)
        {
            _addExpStep = 1;
        }

        // Draws the starting state before Core begins animating.
        UpdateExpBarGraphic();
    }
    //--------------
    private void UpdateExpBar()
    {
        // Once the pending amount reaches zero, Core leaves the bar and texts unchanged.
        if (_expToAdd > 0)
        {
            // The last step takes exactly the remainder, so the final total matches the capped
            // amount.
            if(_expToAdd > _addExpStep)
            {
                _expToAdd -= _addExpStep;
                _currentExp += _addExpStep;
            }else
            {
                _currentExp += _expToAdd;
                _expToAdd = 0;
            }
            
            //...Check if it is over the limit of current level, process it
            if(_currentExpLevel < PlayerGeneralLogicData.EXP_LEVEL_MAX && _currentExp > PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel])
            {
                // Progress strictly above the level's need rolls over into the next level.
                // Example: need 100 and progress 98 with a step of 5 gives 103, which becomes 3 at
                // the next level. Landing exactly on 100 shows a full bar at the same level.
                _currentExp -= PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel];
                _currentExpLevel += 1;
            }
            //....If it is still over the limit of the new level, cap it
            if(_currentExpLevel < PlayerGeneralLogicData.EXP_LEVEL_MAX && _currentExp > PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel])
            {
                // Caps progress at the new level's need so the bar never draws past full.
                _currentExp = PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel];
            }
            //=== Max Level EXP bar
            if(_currentExpLevel == PlayerGeneralLogicData.EXP_LEVEL_MAX)
            {
                // At the maximum level the bar is pinned at the full value.
                _currentExp = PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel];
            }
            // Redraws after every step that changed the values.
            UpdateExpBarGraphic();
        }
    }
    //================
    private void UpdateExpBarGraphic()
    {
        (_levelEndDialogView.Find("LVText").GetComponent(typeof(TextMesh)) as TextMesh).text = "LV."+_currentExpLevel.ToString();
        // The maximum level shows placeholder text instead of numbers.
        if(_currentExpLevel == PlayerGeneralLogicData.EXP_LEVEL_MAX)
        {
            (_levelEndDialogView.Find("EXPText").GetComponent(typeof(TextMesh)) as TextMesh).text = "--/--xp";
        }else
        {
            (_levelEndDialogView.Find("EXPText").GetComponent(typeof(TextMesh)) as TextMesh).text = _currentExp.ToString()+"/"+PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel].ToString()+"xp";
        }
        Vector3[] EXPBarInnerVertices;
        EXPBarInnerVertices = _EXPBarInner.vertices;
        // The fill's moving edge uses vertex 1 and either vertex 3 or vertex 2, depending on
        // GlobalVars.UV_MOD. Example: half progress puts the edge at x = 0, the bar's centre.
        EXPBarInnerVertices[1].x = -((1f *_currentExp) / PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel]) * EXP_BAR_LENGTH + EXP_BAR_LENGTH/2;
        if(GlobalVars.UV_MOD == GlobalVars.UV_MOD_1)
        {
            EXPBarInnerVertices[3].x = -((1f *_currentExp) / PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel]) * EXP_BAR_LENGTH + EXP_BAR_LENGTH/2;
        }
        else
        {
            EXPBarInnerVertices[2].x = -((1f *_currentExp) / PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel]) * EXP_BAR_LENGTH + EXP_BAR_LENGTH/2;
        }
        // Mesh.vertices returns a copy, so the edited array must be assigned back for the change
        // to show.
        _EXPBarInner.vertices  = EXPBarInnerVertices;

        Vector2[] EXPBarInnerUV = _EXPBarInner.uv;
        // The UV edges move by the same fraction as the vertices, so the texture is cut off with
        // the fill rather than squeezed. Example: a quarter of progress gives min + 0.25 × (max −
        // min).
        EXPBarInnerUV[1].x =  _EXPBarInnerUVXMIN + (_EXPBarInnerUVXMAX-_EXPBarInnerUVXMIN) * ((1f*_currentExp) / PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel] );
        if(GlobalVars.UV_MOD == GlobalVars.UV_MOD_1)
        {
            EXPBarInnerUV[3].x = _EXPBarInnerUVXMIN + (_EXPBarInnerUVXMAX-_EXPBarInnerUVXMIN) * ((1f*_currentExp) / PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel] );
        }
        else
        {
            EXPBarInnerUV[2].x = _EXPBarInnerUVXMIN + (_EXPBarInnerUVXMAX-_EXPBarInnerUVXMIN) * ((1f*_currentExp) / PlayerGeneralLogicData.EXP_FOR_EACH_LEVEL[_currentExpLevel] );
        }
        _EXPBarInner.uv = EXPBarInnerUV;
    }
    //--------------------------
    public virtual bool IsShow()
    {
        // Reports whichever of Show or Hide ran last, or false if neither has run.
        return _isShow;
    }
}
