/*
 * Declares the session start as a graph of named steps and returns the builder. Each node is named
 * with nameof of the method it runs, so a method rename also renames its node and every DependsOn
 * that points at it. Four roots have no dependencies: the initial game state, the tips, the
 * default resource settings and the login. After the login, SyncUserDataAsync fans out to most
 * features. CreateHudControllerAsync joins the blocking branches, and only its result feeds the
 * steps after it. Steps outside the HUD's dependency list run alongside the others and may finish
 * after the HUD appears.
 */
using BB.Controllers;
using Core;
using Core.Utils.TasksGraph;

namespace BB.App
{
    internal partial class AuthScopeController
    {
        /// <summary>
        /// The session's start graph: the login and the user's data first, then the features that
        /// read them, the map's assets and the HUD, which replaces the loading view once created.
        /// Every awaited step counts as a loading part (ResultWithTaskCompletedAction).
        /// </summary>
        private TasksGraphBuilder CreateTasksGraphBuilder()
        {
            // A new builder is made on every call, so each call describes a separate graph. Every
            // DependsOn below names a node that is declared above it.
            var taskGraph = new TasksGraphBuilder();

            // These nodes have no dependencies, so the initial game state and the tips start at
            // once. Nothing needs them again until the HUD step.
            taskGraph.Node(nameof(SetInitialGameStateAsync))
                     .Identity(nameof(SetInitialGameStateAsync))
                     .Result(ResultWithTaskCompletedAction(SetInitialGameStateAsync));

            taskGraph.Node(nameof(ShowTipsControllerAsync))
                     .Identity(nameof(ShowTipsControllerAsync))
                     .Result(ResultWithTaskCompletedAction(ShowTipsControllerAsync));

            // This synchronous step is passed straight to Result without the
            // ResultWithTaskCompletedAction wrapper, as are the other non-awaited steps.
            // ExtractDefaultResources and WaitInitialResourcesAsync both wait for it.
            taskGraph.Node(nameof(InitializeDefaultResourceSettings))
                     .Identity(nameof(InitializeDefaultResourceSettings))
                     .Result(InitializeDefaultResourceSettings);

            taskGraph.Node(nameof(ExtractDefaultResources))
                     .Identity(nameof(ExtractDefaultResources))
                     .DependsOn(nameof(InitializeDefaultResourceSettings))
                     .Result(ExtractDefaultResources);

            // This node gates every step that reads the initial resources: the polling service,
            // the identity and access checks, and the tutorial city and essential asset loads.
            taskGraph.Node(nameof(WaitInitialResourcesAsync))
                     .Identity(nameof(WaitInitialResourcesAsync))
                     .DependsOn(nameof(InitializeDefaultResourceSettings))
                     .Result(ResultWithTaskCompletedAction(WaitInitialResourcesAsync));

            taskGraph.Node(nameof(StartResourceUpdatePollingService))
                     .Identity(nameof(StartResourceUpdatePollingService))
                     .DependsOn(nameof(WaitInitialResourcesAsync))
                     .Result(StartResourceUpdatePollingService);

            // The only login root. Messaging, the user data sync and UpdateCcpaInfoAsync all wait
            // for it.
            taskGraph.Node(nameof(LoginAsync))
                     .Identity(nameof(LoginAsync))
                     .Result(ResultWithTaskCompletedAction(LoginAsync));

            taskGraph.Node(nameof(LaunchMessaging))
                     .Identity(nameof(LaunchMessaging))
                     .DependsOn(nameof(LoginAsync))
                     .Result(LaunchMessaging);

            // This is the hub of the graph: most feature steps depend on the synced user data, so
            // a slow sync delays all of them and the HUD.
            taskGraph.Node(nameof(SyncUserDataAsync))
                     .Identity(nameof(SyncUserDataAsync))
                     .DependsOn(nameof(LoginAsync))
                     .Result(ResultWithTaskCompletedAction(SyncUserDataAsync));

            taskGraph.Node(nameof(VerifyStaticData))
                     .Identity(nameof(VerifyStaticData))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(VerifyStaticData);

            // Needs both the user data and the initial resources, so it starts only when the
            // slower of the two is done.
            taskGraph.Node(nameof(VerifyIdentityAsync))
                     .Identity(nameof(VerifyIdentityAsync))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .DependsOn(nameof(WaitInitialResourcesAsync))
                     .Result(ResultWithTaskCompletedAction(VerifyIdentityAsync));

            taskGraph.Node(nameof(CheckAppAccessAsync))
                     .Identity(nameof(CheckAppAccessAsync))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .DependsOn(nameof(WaitInitialResourcesAsync))
                     .Result(ResultWithTaskCompletedAction(CheckAppAccessAsync));

            // The update waits for the access check, and PreloadApplicationUpdate waits for the
            // update. The HUD waits for the update but not for the preload.
            taskGraph.Node(nameof(UpdateApplicationAsync))
                     .Identity(nameof(UpdateApplicationAsync))
                     .DependsOn(nameof(CheckAppAccessAsync))
                     .Result(ResultWithTaskCompletedAction(UpdateApplicationAsync));

            taskGraph.Node(nameof(PreloadApplicationUpdate))
                     .Identity(nameof(PreloadApplicationUpdate))
                     .DependsOn(nameof(UpdateApplicationAsync))
                     .Result(PreloadApplicationUpdate);

            taskGraph.Node(nameof(StartAppSeeTracking))
                     .Identity(nameof(StartAppSeeTracking))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(StartAppSeeTracking);

            taskGraph.Node(nameof(AppBoySend))
                     .Identity(nameof(AppBoySend))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(AppBoySend);

            taskGraph.Node(nameof(UpdateCcpaInfoAsync))
                     .Identity(nameof(UpdateCcpaInfoAsync))
                     .DependsOn(nameof(LoginAsync))
                     .Result(ResultWithTaskCompletedAction(UpdateCcpaInfoAsync));

            // The ads step has two dependencies and starts only after both UpdateCcpaInfoAsync and
            // the user data sync are done.
            taskGraph.Node(nameof(InitializeVideoAds))
                     .Identity(nameof(InitializeVideoAds))
                     .DependsOn(nameof(UpdateCcpaInfoAsync))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(InitializeVideoAds);

            taskGraph.Node(nameof(InitializePlayChat))
                     .Identity(nameof(InitializePlayChat))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(InitializePlayChat);

            taskGraph.Node(nameof(InitializePaymentsAsync))
                     .Identity(nameof(InitializePaymentsAsync))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(ResultWithTaskCompletedAction(InitializePaymentsAsync));

            taskGraph.Node(nameof(CheckTierMultiplierAsync))
                     .Identity(nameof(CheckTierMultiplierAsync))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(ResultWithTaskCompletedAction(CheckTierMultiplierAsync));

            taskGraph.Node(nameof(TournamentServiceAsync))
                     .Identity(nameof(TournamentServiceAsync))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(ResultWithTaskCompletedAction(TournamentServiceAsync));

            taskGraph.Node(nameof(UpdateBonusesCount))
                     .Identity(nameof(UpdateBonusesCount))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(UpdateBonusesCount);

            taskGraph.Node(nameof(UpdateBingoPoints))
                     .Identity(nameof(UpdateBingoPoints))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(UpdateBingoPoints);

            taskGraph.Node(nameof(CheckUpdates))
                     .Identity(nameof(CheckUpdates))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(CheckUpdates);

            // Post-login commands wait for the access check as well as the user data, so they
            // never run before access has been checked.
            taskGraph.Node(nameof(ProceedPostLoginCommandsAsync))
                     .Identity(nameof(ProceedPostLoginCommandsAsync))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .DependsOn(nameof(CheckAppAccessAsync))
                     .Result(ResultWithTaskCompletedAction(ProceedPostLoginCommandsAsync));

            taskGraph.Node(nameof(LoadTutorialCityAssetsAsync))
                     .Identity(nameof(LoadTutorialCityAssetsAsync))
                     .DependsOn(nameof(WaitInitialResourcesAsync))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(ResultWithTaskCompletedAction(LoadTutorialCityAssetsAsync));

            taskGraph.Node(nameof(LoadEssentialAssetsAsync))
                     .Identity(nameof(LoadEssentialAssetsAsync))
                     .DependsOn(nameof(WaitInitialResourcesAsync))
                     .DependsOn(nameof(SyncUserDataAsync))
                     .Result(ResultWithTaskCompletedAction(LoadEssentialAssetsAsync));

            // Slot section loading starts after the essential assets. It is not a HUD dependency,
            // so it may still be running after the HUD is created.
            taskGraph.Node(nameof(StartSlotSectionsLoading))
                     .Identity(nameof(StartSlotSectionsLoading))
                     .DependsOn(nameof(LoadEssentialAssetsAsync))
                     .Result(StartSlotSectionsLoading);

            // The HUD is created once everything it shows is in; the flow's blocking steps (access,
            // identity, update) come first.
            taskGraph.Node(nameof(CreateHudControllerAsync))
                     .Identity(nameof(CreateHudControllerAsync))
                     .DependsOn(nameof(SetInitialGameStateAsync))
                     .DependsOn(nameof(VerifyIdentityAsync))
                     .DependsOn(nameof(UpdateApplicationAsync))
                     .DependsOn(nameof(ProceedPostLoginCommandsAsync))
                     .DependsOn(nameof(InitializePaymentsAsync))
                     .DependsOn(nameof(CheckTierMultiplierAsync))
                     .DependsOn(nameof(TournamentServiceAsync))
                     .DependsOn(nameof(UpdateCcpaInfoAsync))
                     .DependsOn(nameof(LoadTutorialCityAssetsAsync))
                     .DependsOn(nameof(LoadEssentialAssetsAsync))
                     .DependsOn(nameof(ShowTipsControllerAsync))
                     .Result(ResultWithTaskCompletedAction(CreateHudControllerAsync));

            // This is the only typed dependency in the graph. It declares the HUD step's result as
            // IOperationResult<ControllerBase>, so any change to CreateHudControllerAsync's result
            // type must be matched here.
            taskGraph.Node(nameof(OnHudControllerCreated))
                     .Identity(nameof(OnHudControllerCreated))
                     .DependsOn<IOperationResult<ControllerBase>>(nameof(CreateHudControllerAsync))
                     .Result(OnHudControllerCreated);

            // Both steps after the HUD pass their results directly, without
            // ResultWithTaskCompletedAction, and run once OnHudControllerCreated has run.
            taskGraph.Node(nameof(ExecutePostMapLoadedCommandsAsync))
                     .Identity(nameof(ExecutePostMapLoadedCommandsAsync))
                     .DependsOn(nameof(OnHudControllerCreated))
                     .Result(ExecutePostMapLoadedCommandsAsync);

            taskGraph.Node(nameof(ContinueStandaloneTutorialAsync))
                     .Identity(nameof(ContinueStandaloneTutorialAsync))
                     .DependsOn(nameof(OnHudControllerCreated))
                     .Result(ContinueStandaloneTutorialAsync);

            // Steps are handed over as method groups, not called, so building the graph does not
            // run any of them directly.
            return taskGraph;
        }

        /// <summary>
        /// The first step of the resource branch, kept synchronous. It only delegates to
        /// _defaultResourceSettingsInitializer, and ExtractDefaultResources and
        /// WaitInitialResourcesAsync are ordered after it.
        /// </summary>
        private void InitializeDefaultResourceSettings()
        {
            _defaultResourceSettingsInitializer.Initialize();
        }
    }
}
