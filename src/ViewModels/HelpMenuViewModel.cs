/*
 * Menu-bar view model that exposes commands for help, version info, update checking and profile
 * editing. Most edit and save commands do no work here: each publishes a parameterless Prism event
 * for other subscribers to act on. The update check shows a busy indicator through
 * StartProcessingEvent and StopProcessingEvent and retries through a proxy credential dialog. It
 * then shows a result window with download links. Button enable flags arrive through
 * ChangeHelpMenuButtonEnabledEvent, which is subscribed in the constructor and unsubscribed in the
 * finalizer, and the upgrade indicator mirrors the shared PropertyData flag.
 */
using PelreNor.Events;
using PelreNor.Events.EditMenu;
using PelreNor.Models;
using PelreNor.Properties;
using PelreNor.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Windows;
using Unity;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// The bindable properties below feed the menu's enabled states and the upgrade indicator, and
    /// SetProperty raises change notification for the view.
    /// </summary>
    public class HelpMenuViewModel : BindableBase
    {
        private ILogger logger;
        private IUnityContainer unityContainer;
        private IEventAggregator eventAggregator;
        private UpdateChecker updateChecker;
        private LiteralResourcesLoader literalResources;
        private IMessageWindowGenerator messageWindowGenerator;
        /// <summary>
        /// Shared with other code: CheckUpdate writes IsNeedToUpdate, and the event listener reads
        /// it back into IsNeedToUpgrade.
        /// </summary>
        private Models.Definitions.PropertyData propertyData;
        private KeyboardData keyboardData;

        /// <summary>
        /// Stores the injected services, then creates the commands and starts listening for
        /// enable-state events.
        /// </summary>
        public HelpMenuViewModel(
            ILogger logger,
            IUnityContainer unityContainer,
            IEventAggregator eventAggregator,
            UpdateChecker updateChecker,
            LiteralResourcesLoader literalResources,
            IMessageWindowGenerator messageWindowGenerator,
            KeyboardData keyboardData,
            Models.Definitions.PropertyData propertyData
            )
        {
            this.literalResources = literalResources;
            this.logger = logger;
            this.unityContainer = unityContainer;
            this.eventAggregator = eventAggregator;
            this.updateChecker = updateChecker;
            this.messageWindowGenerator = messageWindowGenerator;
            this.keyboardData = keyboardData;
            this.propertyData = propertyData;
            logger.Debug("Initialized");

            //コマンドのセット
            SetCommands();

            Subscribe();
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the instance, and removes the listener
        /// registered in the constructor.
        /// </summary>
        ~HelpMenuViewModel()
        {
            Unsubscribe();
        }

        //コマンド
        public DelegateCommand ShowHelpCommand { get; private set; }
        public DelegateCommand ShowVersionCommand { get; private set; }
        public DelegateCommand CheckUpdateCommand { get; private set; }
        public DelegateCommand OpenConfigFileCommand { get; private set; }
        public DelegateCommand RollbackCommand { get; private set; }
        public DelegateCommand ReturnToInitialCommand { get; private set; }
        public DelegateCommand RollbackAllCommand { get; private set; }
        public DelegateCommand ReturnAllToInitialCommand { get; private set; }
        public DelegateCommand SaveCurrentProfileCommand { get; private set; }
        public DelegateCommand SaveAllProfileCommand { get; private set; }

        /// <summary>
        /// Each command wraps a private method and has no CanExecute predicate, so it is always
        /// executable. Enabling is left to the bound IsXxxEnabled properties.
        /// </summary>
        private void SetCommands()
        {
            ShowHelpCommand = new DelegateCommand(ShowHelp);
            ShowVersionCommand = new DelegateCommand(ShowVersion);
            CheckUpdateCommand = new DelegateCommand(CheckUpdate);
            OpenConfigFileCommand = new DelegateCommand(OpenConfigFile);
            RollbackCommand = new DelegateCommand(Rollback);
            ReturnToInitialCommand = new DelegateCommand(ReturnToInitial);
            RollbackAllCommand = new DelegateCommand(RollbackAll);
            ReturnAllToInitialCommand = new DelegateCommand(ReturnAllToInitial);
            // The "save all" command is wired to SaveConfigFile, which publishes
            // ClickSaveConfigFileMenuEvent.
            SaveAllProfileCommand = new DelegateCommand(SaveConfigFile);
            SaveCurrentProfileCommand = new DelegateCommand(SaveCurrentProfile);
        }

        private void ShowHelp()
        {
            logger.Debug("show help");
            messageWindowGenerator.ShowHelp();
        }

        private void ShowVersion()
        {
            logger.Debug("show version");

            // ShowDialog blocks until the version window is closed.
            VersionWindow versionWindow = unityContainer.Resolve<VersionWindow>();
            versionWindow.ShowDialog();
        }

        /// <summary>
        /// Because this is async void, an exception thrown after an await is not returned to the
        /// command. Every exit path publishes StopProcessingEvent so the busy indicator is cleared.
        /// </summary>
        private async void CheckUpdate()
        {
            //処理開始
            eventAggregator.GetEvent<StartProcessingEvent>().Publish(new StartProcessingEventEntity(Resources.UpdateCheck_Processing_DetailUpLabel, Resources.UpdateCheck_Processing_DetailDownLabel));

            // The first attempt passes no explicit proxy credentials.
            UpdateCheckingResult result = await updateChecker.GetLatestVersion();
            // A network failure logs, shows message 9010, clears the indicator and returns without
            // showing the result window.
            if (result == UpdateCheckingResult.InternetError)
            {
                logger.Error(UpdateCheckingResult.InternetError.ToString());
                messageWindowGenerator.ShowMessage9010();

                eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                return;
            }
            else if (result == UpdateCheckingResult.ProxyAuthenticationError)
            {
                //デフォルトの値を生成
                string url = updateChecker.GetProxyUrl();
                string username = "";
                string password = "";

                //プロキシサーバへの接続に成功するまで
                while (result == UpdateCheckingResult.ProxyAuthenticationError)
                {
                    //プロキシ設定ウィンドウを表示
                    ProxyAuthenticationWindow proxyAuthenticationWindow = unityContainer.Resolve<ProxyAuthenticationWindow>();
                    proxyAuthenticationWindow.SetDefaultValues(url, username, password);
                    proxyAuthenticationWindow.ShowDialog();

                    //キャンセルを押された場合
                    if (proxyAuthenticationWindow.IsCanceled)
                    {
                        //ウィンドウ表示を終了
                        eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                        return;
                    }

                    //プロキシ情報を更新
                    url = proxyAuthenticationWindow.ProxyUrl;
                    username = proxyAuthenticationWindow.Username;
                    password = proxyAuthenticationWindow.Password;

                    //再取得
                    result = await updateChecker.GetLatestVersion(url, username, password);

                    if (result == UpdateCheckingResult.InternetError)
                    {
                        logger.Error(UpdateCheckingResult.InternetError.ToString());
                        messageWindowGenerator.ShowMessage9010();

                        eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                        return;
                    }
                    else if (result == UpdateCheckingResult.ProxyAuthenticationError)
                    {
                        logger.Error(UpdateCheckingResult.ProxyAuthenticationError.ToString());
                        messageWindowGenerator.ShowMessage9016();
                    }
                }
            }

            //処理終了
            eventAggregator.GetEvent<StopProcessingEvent>().Publish();

            //URLを生成
            string toolUpdateUrl = "";
            if (ToolUtility.CompareToolVersion(ToolUtility.GetToolVersion(), updateChecker.LatestToolVersion) < 0)
            {
                toolUpdateUrl = literalResources.KeymapUpdateUrl;
            }

            string firmUpdateUrl = "";
            try
            {
                // Compares the firmware version held in keyboardData against the latest firmware
                // version the checker fetched.
                if (ToolUtility.CompareFirmVersion(keyboardData.FirmVersion, updateChecker.LatestFirmVersion) < 0)
                {
                    firmUpdateUrl = literalResources.FirmUpdateUrl;
                }
            }
            catch
            {
                throw;
            }

            //画面を表示
            UpdateResultWindow updateWindow = unityContainer.Resolve<UpdateResultWindow>();
            updateWindow.SetUrls(toolUpdateUrl, firmUpdateUrl);

            //アップデート必要フラグを更新
            IsNeedToUpgrade = propertyData.IsNeedToUpdate = Visibility.Hidden;
            updateWindow.ShowDialog();
        }

        /// <summary>
        /// This and the handlers below only publish menu-click events, and whatever subscribes to
        /// them does the actual work.
        /// </summary>
        private void OpenConfigFile()
        {
            eventAggregator.GetEvent<ClickOpenConfigFileMenuEvent>().Publish();
        }

        private void SaveCurrentProfile()
        {
            eventAggregator.GetEvent<ClickSaveCurrentProfileMenuEvent>().Publish();
        }

        private void SaveConfigFile()
        {
            eventAggregator.GetEvent<ClickSaveConfigFileMenuEvent>().Publish();
        }

        private void Rollback()
        {
            eventAggregator.GetEvent<ClickRollbackMenuEvent>().Publish();
        }

        private void ReturnToInitial()
        {
            eventAggregator.GetEvent<ClickReturnToInitialMenuEvent>().Publish();
        }

        private void RollbackAll()
        {
            eventAggregator.GetEvent<ClickRollbackAllMenuEvent>().Publish();
        }

        private void ReturnAllToInitial()
        {
            eventAggregator.GetEvent<ClickReturnAllToInitialMenuEvent>().Publish();
        }

        /// <summary>
        /// All buttons start disabled until the first ChangeHelpMenuButtonEnabledEvent arrives.
        /// </summary>
        private bool isRollbackButtonEnabled = false;
        private bool isReturnToInitialTitleButtonEnabled = false;
        private bool isReturnToInitialLabelButtonEnabled = false;
        private bool isRollbackAllButtonEnabled = false;
        private bool isReturnAllToInitialLabelButtonEnabled = false;
        /// <summary>
        /// Despite the Is prefix, this holds a Visibility value so it can bind straight to an
        /// element's Visibility. It starts Hidden.
        /// </summary>
        private Visibility isNeedToUpgrade = Visibility.Hidden;

        public bool IsRollbackButtonEnabled
        {
            get
            {
                return isRollbackButtonEnabled;
            }
            set
            {
                // SetProperty updates the field and raises PropertyChanged only when the value
                // actually changes.
                SetProperty(ref isRollbackButtonEnabled, value);
            }
        }

        public bool IsReturnToInitialTitleButtonEnabled
        {
            get
            {
                return isReturnToInitialTitleButtonEnabled;
            }
            set
            {
                SetProperty(ref isReturnToInitialTitleButtonEnabled, value);
            }
        }

        public bool IsReturnToInitialLabelButtonEnabled
        {
            get
            {
                return isReturnToInitialLabelButtonEnabled;
            }
            set
            {
                SetProperty(ref isReturnToInitialLabelButtonEnabled, value);
            }
        }

        public bool IsRollbackAllButtonEnabled
        {
            get
            {
                return isRollbackAllButtonEnabled;
            }
            set
            {
                SetProperty(ref isRollbackAllButtonEnabled, value);
            }
        }

        public bool IsReturnAllToInitialLabelButtonEnabled
        {
            get
            {
                return isReturnAllToInitialLabelButtonEnabled;
            }
            set
            {
                SetProperty(ref isReturnAllToInitialLabelButtonEnabled, value);
            }
        }

        /// <summary>
        /// Set by CheckUpdate and refreshed from PropertyData by the event listener.
        /// </summary>
        public Visibility IsNeedToUpgrade
        {
            get { return isNeedToUpgrade; }
            set { SetProperty(ref isNeedToUpgrade, value); }
        }


        /// <summary>
        /// The subscription uses the event's default threading and reference options.
        /// </summary>
        private void Subscribe()
        {
            eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Subscribe(ChangeHelpMenuButtonEnabledEventListener);
        }

        private void Unsubscribe()
        {
            eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Unsubscribe(ChangeHelpMenuButtonEnabledEventListener);
        }

        /// <summary>
        /// Copies all five enable flags from the event payload. It also re-reads the shared
        /// IsNeedToUpdate value, so the indicator follows PropertyData each time this event fires.
        /// </summary>
        private void ChangeHelpMenuButtonEnabledEventListener(ChangeHelpMenuButtonEnabledEventEntity entity)
        {
            IsRollbackButtonEnabled = entity.IsRollbackButtonEnabled;
            IsReturnToInitialLabelButtonEnabled = entity.IsReturnToInitialLabelButtonEnabled;
            IsRollbackAllButtonEnabled = entity.IsRollbackAllButtonEnabled;
            IsReturnAllToInitialLabelButtonEnabled = entity.IsReturnAllToInitialLabelButtonEnabled;
            IsReturnToInitialTitleButtonEnabled = entity.IsReturnToInitialTitleButtonEnabled;
            IsNeedToUpgrade = propertyData.IsNeedToUpdate;
        }
    }
}
