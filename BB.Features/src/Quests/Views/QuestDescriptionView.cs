/*
 * Quest tile view built over a scene node tree. The constructor looks up its nodes. Required nodes
 * are fetched with FindByIdAndVerify. The others, fetched with FindById, may be absent, and every
 * method null-checks them before use. ForQuest stores the model and refreshes the background
 * style, mode icons, time left, description, main image and progress. The factory then sets the
 * play button type and the rewards frame. A play click plays a sound and raises
 * PlayNowButtonClicked with the stored model.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Assets.Commands;
using BB.Features.Assets.Common;
using BB.Features.Quests.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Quests.Views
{
	public class QuestDescriptionView : UiControl, IQuestDescriptionView
	{
		/// <summary>
		/// This is passed to the animations in milliseconds, as 0.8 × 1000 = 800.
		/// </summary>
		private const float DurationSecs = 0.8f;

		public QuestDescriptionView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			ICommonSounds commonSounds,
			IQuestMainImageFactory questMainImageFactory,
			Func<ContainerNode, IQuestModeIndicatorComponent> modeIndicatorComponentFactory,
			IResolveResourcePathAndRegisterIfNeededCommand resolveResourcePathAndRegisterIfNeededCommand)
			: base(rootNode, contentManager)
		{
			_commonSounds = commonSounds;
			_questMainImageFactory = questMainImageFactory;
			_resolveResourcePathAndRegisterIfNeededCommand = resolveResourcePathAndRegisterIfNeededCommand;
			
			_questAppearance = _rootNode.FindByIdAndVerify<IControlComponentHolder>("quest");
			
			_questTileStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("quest_tile_states");
			// The same "quest_tile_states" node is fetched twice. Its component holder drives the
			// background states, and its container form is used to search for child nodes.
			var states = _rootNode.FindByIdAndVerify<ContainerNode>("quest_tile_states");

			_rewardPh = states.FindById<ContainerNode>("reward_ph");
			_postcardPh = states.FindById<ContainerNode>("postcard_ph");
			
			_progress = states.FindById<ProgressBarNode>("progress");
			// If the progress bar is missing, the progress text is null too.
			_progressTxt = _progress?.FindById<BitmapTextNode>("progress_txt");
			
			_descriptionTxt = states.FindById<MultilineBitmapTextNode>("description_txt");
			_timeLeftTxt = states.FindById<BitmapTextNode>("time_left_txt");
			
			_playBtn = states.FindByIdAndVerify<ButtonNode>("play_btn");
			_btnStates = _playBtn.FindById<ControlNode>("btn_states");
			_playBtn.Clicked += OnPlayButtonClicked;
			
			// The mode indicator is built from the root node, not from the states node.
			_questQuestModeIndicatorComponent = modeIndicatorComponentFactory(rootNode);
		}

		/// <summary>
		/// A no-op default handler lets the event be raised without a null check.
		/// </summary>
		public event Action<QuestModel> PlayNowButtonClicked = q => { };

		/// <summary>
		/// ShowProgressAsync, UpdateLeftTime and the play click all read the model this stores, so
		/// ForQuest must be called before them.
		/// </summary>
		public IQuestDescriptionView ForQuest(QuestModel model)
		{
			_questModel = model;

			UpdateBackStyle();
			UpdateTileModeIcon();
			UpdateLeftTime();
			UpdateDescriptionLines();
			UpdateMainImage();
			UpdateProgress();

			return this;
		}

		public void SetPlayButtonType(PlayButtonType type)
		{
			// Any value other than None, Free or Default throws.
			switch (type)
			{
				case PlayButtonType.None:
					_playBtn.Hidden = true;
					break;
				case PlayButtonType.Free:
					_playBtn.Hidden = false;
					_btnStates.ToState("free");
					break;
				case PlayButtonType.Default:
					_playBtn.Hidden = false;
					_btnStates.ToState("default");
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(type), type, null);
			}
		}

		public void SetRewardsFrame(IQuestRewardsFrame frame)
		{
			// A tile with no reward placeholder silently drops the frame.
			if (_rewardPh == null)
			{
				return;
			}
				
			_rewardPh.AddChild(frame);
		}

		public Task ShowProgressAsync()
		{
			if (_progressTxt == null || _progress == null)
			{
				return Task.CompletedTask;
			}

			// The progress animation runs on the content's frame pulse with no cancellation token.
			return CreateProgressAnimation().StartActionAsync(Content.GetFramePulse(), default);
		}
	
		public void UpdateLeftTime()
		{
			if (_timeLeftTxt == null)
			{
				return;
			}

			_timeLeftTxt.SetText(_questModel.Layout.GetLeftTime());
		}

		public void Show()
		{
			_questAppearance.ToState("show");
		}

		public void Hide()
		{
			_questAppearance.ToState("hide");
		}

		private void OnPlayButtonClicked()
		{
			_commonSounds.PlayButtonSound();

			PlayNowButtonClicked(_questModel);
		}

		private void UpdateTileModeIcon()
		{
			// Modes are shown only when the layout asks for them and the quest's mode
			// configuration is valid. Otherwise the indicator is hidden.
			if (_questModel.Layout.NeedToShowModes && !_questModel.HasInvalidModesConfiguration())
			{
				_questQuestModeIndicatorComponent
					.Show(_questModel.Layout.MaxDisplayedModes, _questModel.Modes);
			}
			else
			{
				_questQuestModeIndicatorComponent.Hide();
			}
		}

		private void UpdateProgress()
		{
			if (_progressTxt == null || _progress == null)
			{
				return;
			}

			// For example, progress 3 with goal 10 shows "3/10", and the bar gets the values 0, 3
			// and 10.
			_progressTxt.SetText($"{_questModel.Progress}/{_questModel.ProgressGoal}");
			_progress.Numeric.SetValues(0, _questModel.Progress, _questModel.ProgressGoal);
		}

		private void UpdateMainImage()
		{
			if (_postcardPh == null)
			{
				return;
			}

			string assetPath;
			// A main image asset model takes priority over the plain image path.
			if (_questModel.Layout.MainImageAssetModel != null)
			{
				assetPath = _resolveResourcePathAndRegisterIfNeededCommand
					.Execute(_questModel.Layout.MainImageAssetModel);
			}
			else
			{
				assetPath = _questModel.Layout.MainImagePath;
			}

			// When there is no resolved path and no plain path, no image is added.
			if (string.IsNullOrEmpty(assetPath))
			{
				return;
			}

			// City layouts, and images from an asset model, use plain Create. Every other image
			// path goes through the bundle id registration variant.
			RemoteResourceNode<RemoteResourceContentView> image =
				_questModel.Layout.Asset == "CityLayout" || _questModel.Layout.MainImageAssetModel != null
					? _questMainImageFactory.Create(assetPath)
					: _questMainImageFactory.CreateWithBundleIdRegistration(assetPath);

			// The image takes the placeholder's bounding rectangle, so it fills the placeholder.
			image.BoundingRect = _postcardPh.BoundingRect;
			_postcardPh.AddChild(image);
		}

		private void UpdateDescriptionLines()
		{
			if (_descriptionTxt == null)
			{
				return;
			}

			_descriptionTxt.SetText(_questModel.Layout.Description);
		}

		private void UpdateBackStyle()
		{
			// Only these three background types send an event. Any other value leaves the tile's
			// state unchanged. Note that Meta sends "mega".
			switch (_questModel.Layout.BackgroundType)
			{
				case CityQuestTileBackgroundType.Meta:
					_questTileStates.StateMachine.SendEvent(new ParamEvent<string>("mega"));
					break;
				case CityQuestTileBackgroundType.Bingo:
					_questTileStates.StateMachine.SendEvent(new ParamEvent<string>("bingo"));
					break;
				case CityQuestTileBackgroundType.Slot:
					_questTileStates.StateMachine.SendEvent(new ParamEvent<string>("slot"));
					break;
			}
		}
		
		private AbstractAction CreateProgressAnimation()
		{
			var progressBarAnim = CreateProgressBarAnimation();
			var progressTextAnim = CreateProgressTextAnimation();

			// Running the two actions in parallel keeps the bar and the number moving in step.
			return new ParallelInterval(progressBarAnim, progressTextAnim);
		}

		private AbstractIntervalAction CreateProgressBarAnimation()
		{
			// The bar animates linearly to ProgressGoal over 800 ms.
			return new AnimateProgressBarValueAction(_progress, 
				_questModel.ProgressGoal, 
				DurationSecs * 1000, 
				MathHelper.LinearFloatInterpolationDelegate, 
				1);
		}

		private AbstractIntervalAction CreateProgressTextAnimation()
		{
			// With goal 10 the format becomes "{0}/10", so the text counts up from "0/10" to
			// "10/10". The count starts at 0, not at the current progress.
			string formatStr = $"{{0}}/{_questModel.ProgressGoal}";

			return new AnimateTextLabelIntValueAction(_progressTxt, 
				0, 
				_questModel.ProgressGoal, 
				DurationSecs * 1000, 
				MathHelper.LinearIntInterpolationDelegate, 
				formatStr);
		}

		/// <summary>
		/// Calls to this method only take effect in builds that define DEV_BUILD.
		/// </summary>
		[Conditional("DEV_BUILD")]
		private void AddDebugTextNode()
		{
			if (_timeLeftTxt == null)
			{
				return;
			}

			string debugId = "ID:" + _questModel.Id + " (DEBUG only)";

			var position = _timeLeftTxt.TransformModel.Position;
			position.Y += _timeLeftTxt.TextRenderer.Size.Height;

			var parent = _timeLeftTxt.Parent;
		}

		private readonly IControlComponentHolder _questAppearance;
		private readonly IControlComponentHolder _questTileStates;

		private readonly ContainerNode _rewardPh;
		private readonly ContainerNode _postcardPh;
		
		private readonly ButtonNode _playBtn;
		
		private readonly ProgressBarNode _progress;
		private readonly MultilineBitmapTextNode _descriptionTxt;
		private readonly BitmapTextNode _timeLeftTxt;
		
		private readonly IControlComponentHolder _btnStates;
		private readonly BitmapTextNode _progressTxt;
		
		private readonly ICommonSounds _commonSounds;
		private readonly IQuestMainImageFactory _questMainImageFactory;
		private readonly IResolveResourcePathAndRegisterIfNeededCommand _resolveResourcePathAndRegisterIfNeededCommand;
		private readonly IQuestModeIndicatorComponent _questQuestModeIndicatorComponent;
		
		/// <summary>
		/// This is null until ForQuest is called.
		/// </summary>
		private QuestModel _questModel;
	}
}
