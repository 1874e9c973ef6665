/*
 * Collects the sound scene paths for a modifier from every sound resolver, and expects at most one
 * resolver to claim a given modifier.
 */
using System.Diagnostics;
using BB.Bingo.Common.Exception;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Logging;
using Core;
using XLog;

namespace BB.Bingo.Room.Common.Mods
{
    public class ModSoundPathFinder : PathFinders.IModSoundPathFinder
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ModSoundPathFinder), LogCategory.Bingo);
        
        private readonly IModSoundPathResolver[] _soundPathResolvers;

        public ModSoundPathFinder(IModSoundPathResolver[] soundPathResolvers)
        {
            _soundPathResolvers = soundPathResolvers;
        }

        /// <summary>
        /// Every resolver is asked, not just the first. When a second one matches, an error is
        /// logged and the first match is returned. In builds without DEV_BUILD the exception call
        /// is removed, so execution just continues. When none match, an empty result is returned.
        /// </summary>
        public OperationResult<string[]> FindSoundsScenesPaths(BingoModifiers mod)
        {
            OperationResult<string[]> operationResult = null;
            foreach (var pathResolver in _soundPathResolvers)
            {
                if (pathResolver.TryResolvePriorityOrderedSoundsScenes(mod, out var path))
                {
                    if(operationResult != null) 
                    {
                        Log.Error("Try to load multiply sound scenes for single mode");
                        RaiseMultipleSoundException();
                        return operationResult;
                    }

                    operationResult = new OperationResult<string[]>(path);
                }
            }

            return operationResult ?? new OperationResult<string[]>();
        }

        /// <summary>
        /// Conditional drops every call to this method unless DEV_BUILD is defined, so the throw
        /// happens only in those builds.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private static void RaiseMultipleSoundException() =>
            throw new BingoGameException("Unable to load multiply sound scenes for single mode");
    }
}
