/*
 * Counts kill combos by polling the level scorer's local NPC kill total each frame and shows the
 * running count on a text view. Reset hides the view by moving it to the invisible camera depth
 * and takes a new kill baseline. Core then starts a combo on the first change, adds later kills
 * while a three-second window lasts, and calls Reset once the window runs out. The best combo seen
 * is kept and pushed to achievements.
 */
using System;
using UnityEngine;
namespace ZG
{
	[Serializable]
	public class Combo
	{
		[NonSerialized]
		private static int KILL_X_IPHONE = 340;
		[NonSerialized]
		private static int KILL_Y_IPHONE = 200;
		[NonSerialized]
		private static int KILL_X_IPAD = 380;
		[NonSerialized]
		private static int KILL_Y_IPAD = 264;
		[NonSerialized]
		private static int KILL_X_IPHONE_5 = 428;
		[NonSerialized]
		private static int KILL_Y_IPHONE_5 = 200;
		/// <summary>
		/// These are shared by all instances, and each constructor overwrites them with the preset
		/// for the current screen mode.
		/// </summary>
		[NonSerialized]
		private static int KILL_X = 0;
		[NonSerialized]
		private static int KILL_Y = 0;
		[NonSerialized]
		private static float COMBO_TIME = 3f;
		private Transform _killView;
		private TextMesh _killText;
		private float _comboTimeLeft;
		private int _lastKilledNum;
		private int _comboNum;
		private int _lastComboNum;
		private int _maxCombo;

		public Combo( GameObject comboView )
		{
			_killView = comboView.transform;
			_killText = _killView.transform.Find( "KillText" ).GetComponent( "TextMesh" ) as TextMesh;
			_killText.GetComponent<Renderer>().material.SetColor( "_Color", CommonMenuUIData.BLACK_COLOR_1 );
			if ( GlobalVars.GetScreenMode() == GlobalVars.IPAD_SCREEN_MODE )
			{
				KILL_X = KILL_X_IPAD;
				KILL_Y = KILL_Y_IPAD;
			}
			else if ( GlobalVars.GetScreenMode() == GlobalVars.IPHONE_5_SCREEN_MODE )
			{
				KILL_X = KILL_X_IPHONE_5;
				KILL_Y = KILL_Y_IPHONE_5;
			}
			else
			{
				KILL_X = KILL_X_IPHONE;
				KILL_Y = KILL_Y_IPHONE;
			}
			_maxCombo = 0;
		}

		public virtual void Reset()
		{
			// This must run before the first Core call; otherwise _lastKilledNum is still 0 and
			// every kill made so far counts toward one combo.
			_killView.position = new Vector3( KILL_X, KILL_Y, (float)GlobalVars.CAMERA_INVISIBLE_Z );
			_lastKilledNum = MonoBasicLevel.levelManager.GetLevelScorer().GetLocalNPCKilled();
			_comboNum = 0;
		}

		public virtual void Core()
		{
			if ( _comboNum == 0 )
			{
				if ( _lastKilledNum != MonoBasicLevel.levelManager.GetLevelScorer().GetLocalNPCKilled() )
				{
					// The first change in kills starts a combo sized by the difference, so going
					// from 10 to 12 kills gives 2; the sound and achievements only fire on later
					// kills.
					_comboNum = MonoBasicLevel.levelManager.GetLevelScorer().GetLocalNPCKilled() - _lastKilledNum;
					_lastKilledNum = MonoBasicLevel.levelManager.GetLevelScorer().GetLocalNPCKilled();
					_comboTimeLeft = COMBO_TIME;
				}
			}
			else
			{
				if ( _comboTimeLeft <= 0 )
				{
					Reset();
				}
				else
				{
					if ( _lastKilledNum != MonoBasicLevel.levelManager.GetLevelScorer().GetLocalNPCKilled() )
					{
						_comboNum += MonoBasicLevel.levelManager.GetLevelScorer().GetLocalNPCKilled() - _lastKilledNum;
						_lastKilledNum = MonoBasicLevel.levelManager.GetLevelScorer().GetLocalNPCKilled();
						_comboTimeLeft = COMBO_TIME;
						MonoBasicLevel.levelManager.GetPlayer().GetCVManager().PlayComboSound( _comboNum );
						if ( _maxCombo < _comboNum )
						{
							_maxCombo = _comboNum;
							AchivementGeneralLogic.SetValueTriggerAchivement( _maxCombo ,AchivementGeneralLogicData.MAX_COMBO_A ,false);
							AchivementGeneralLogic.SetValueTriggerAchivement( _maxCombo ,AchivementGeneralLogicData.MAX_COMBO_B ,false);
							AchivementGeneralLogic.SetValueTriggerAchivement( _maxCombo ,AchivementGeneralLogicData.MAX_COMBO_C ,false);
							AchivementGeneralLogic.Save();
						}
					}
					else
					{
						// The window only drains in frames without new kills, since each new kill
						// refills it to COMBO_TIME.
						_comboTimeLeft -= Time.deltaTime;
					}
				}
			}
			if ( _comboNum != 0 )
			{
				ShowCombo();
			}
		}

		public virtual void ShowCombo()
		{
			_killView.position = new Vector3( _killView.position.x, _killView.position.y, 0 );
			// The text is rebuilt only when the count changes, while the view is made visible
			// every frame.
			if ( _lastComboNum != _comboNum )
			{
				_killText.text = _comboNum.ToString() + "KILLS";
				_lastComboNum = _comboNum;
			}
		}

		public virtual int GetComboNumber()
		{
			return _comboNum;
		}

		public virtual int GetMaxComboNumber()
		{
			return _maxCombo;
		}

		public virtual void SetMaxComboNumber( int maxCombo )
		{
			_maxCombo = maxCombo;
		}
	}
}
