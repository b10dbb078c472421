/*
 * Builds one selectable buff button in the infinite-mode supply dialog. The constructor loads the
 * localized title for the buff type and fills in its placeholders from the ratio. It then writes
 * the text onto the view and gives the pressed state a white emission color. On activation, the
 * button closes the supply menu and resumes the level, then applies the buff according to its
 * type. Last, it destroys the dialog object.
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;

using Light.GUIFramework;
using Light.GUIFramework.SimpleUI;

namespace ZG
{
    // ----------------------------------------------------
    // 无限模式Buff按钮定义
    // ----------------------------------------------------
    [Serializable()]
    public class InfiniteButton : SimpleRectButtonBase
    {
        // 按钮宽度
        [NonSerialized()]
        private static int _WIDTH = 120;

        // 按钮高度
        [NonSerialized()]
        private static int _HEIGHT = 120;

        // 按钮所关联的无限模式Buff的元数据
        private InfiniteBuffMeta _buffMeta;

        /// <summary>
        /// The view must have children named ButtonUp, ButtonDown and ButtonText. The text ID is
        /// the SELECT_BUFF_TITLE_TEXT_ID base plus the buff type, so each type has its own title.
        /// </summary>
        public InfiniteButton(Transform buttonView, InfiniteBuffMeta buffMeta) : base(buttonView.Find("ButtonUp"),
                                                                                       buttonView.Find("ButtonDown"),
                                                                                         InfiniteButton._WIDTH,
                                                                                         InfiniteButton._HEIGHT)
        {
            // 设置关联的无限模式的Buff元数据
            this._buffMeta = buffMeta;

            // 拿到原始的文字信息            
            string textLiteral = LocalizationGeneralLogicData.GetTextByID(CommonMenuUIData.SELECT_BUFF_TITLE_TEXT_ID + buffMeta.GetBuffType());

            // 将占位符替换成真正的数值
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("#1%");
            // "#1%" is replaced before "#1". If the order were reversed, "#1" would match inside
            // "#1%" and leave a stray percent sign. For example, a ratio of 0.25 gives 0.25 × 100
            // = 25, so the text shows "25%".
            if (regex.IsMatch(textLiteral))
            {
                textLiteral = regex.Replace(textLiteral, "" + ((buffMeta.GetRatio() * 100f) + "%"));
            }

            // Any bare "#1" left over gets the ratio cast to int, which drops the fraction: 3.7
            // shows as "3", and 0.25 would show as "0".
            regex = new System.Text.RegularExpressions.Regex("#1");
            if (regex.IsMatch(textLiteral))
            {
                textLiteral = regex.Replace(textLiteral, "" + ((int)buffMeta.GetRatio()));
            }

            // 设置到文字上
            CommonMenuUIData.SetupStoreFrameTitleFrontTextDirectly(buttonView.Find("ButtonText"),
                                                                    textLiteral);

            // 设置按下状态的发光颜色
            Material material = buttonView.Find("ButtonDown").GetComponent<Renderer>().material;
            // Reading Renderer.material gives this renderer its own material instance, so the
            // white emission affects only this button's pressed face.
            material.SetColor("_Emission", new Color(1.0f, 1.0f, 1.0f, 1.0f));           
        }
        
        // 被激活执行后所做的事，让关卡继续向下运行
        public override void OnActiveHandler() 
        {               
            // 从场景里移除补给菜单
            MonoBasicLevel.levelManager.GetInLevelUIManager().ResumeFromInfinite();
                                
            // 设置关卡为恢复状态
            MonoBasicLevel.levelManager.LevelToResume();

            // 判断一下类型
            int buffType = this._buffMeta.GetBuffType();
            // The menu has already been removed and the level resumed before this point. The HP,
            // ammo and attack branches store the buff and then call BuffTakeEffects(false) so it
            // applies at once.
            if(buffType == InfiniteBuffMeta.HP_BUFF_TYPE) {
                MonoBasicLevel.levelManager.GetPlayer().AddInfiniteBuff(this._buffMeta.GetBuffType(),                                                                         
                                                                        this._buffMeta.GetRatio());

                // 立马执行这个效果
                MonoBasicLevel.levelManager.GetPlayer().BuffTakeEffects(false);               
            }

            else if(buffType == InfiniteBuffMeta.AMMO_BUFF_TYPE) {
                MonoBasicLevel.levelManager.GetPlayer().AddInfiniteBuff(this._buffMeta.GetBuffType(),
                                                                        this._buffMeta.GetRatio());

                // 立马执行这个效果
                MonoBasicLevel.levelManager.GetPlayer().BuffTakeEffects(false);
            }

            else if(buffType == InfiniteBuffMeta.ATK_BUFF_TYPE) {
                MonoBasicLevel.levelManager.GetPlayer().AddInfiniteBuff(this._buffMeta.GetBuffType(),
                                                                        this._buffMeta.GetRatio());

                // 立马执行这个效果
                MonoBasicLevel.levelManager.GetPlayer().BuffTakeEffects(false);
            } 
            
            else if(buffType == InfiniteBuffMeta.LIFE_BUFF_TYPE) {
                // The life buff is only stored, with no BuffTakeEffects call, so it has no
                // immediate effect here.
                MonoBasicLevel.levelManager.GetPlayer().AddInfiniteBuff(this._buffMeta.GetBuffType(),
                                                                        this._buffMeta.GetRatio());
            } 
            
            else if(buffType == InfiniteBuffMeta.STORE_BUFF_TYPE) {
                // The store type adds no buff and moves the level into the store break, right
                // after LevelToResume.
                MonoBasicLevel.levelManager.LevelToStoreBreak();
            } else {
                // An unknown type throws after the menu was removed and the level resumed, so the
                // Destroy call below is never reached.
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            // 删掉菜单
            Object.Destroy(GameObject.Find("InfiniteDialog"));                                               
        }

        /// <summary>
        /// Plays the click sound on press. The buff itself is applied only in OnActiveHandler.
        /// </summary>
        public override void OnDownHandler() 
        {
            // 播放UI点击音效
            MonoBasicLevel.levelManager.GetUIAudioManager().PlaySoundByID(AudioData.UI_CLICK_SOUND_ID);
        }
    }
}
