/*
 * Discovers report builders in plugin assemblies and routes report requests to them by ID.
 * LoadEngines scans a folder for assemblies and passes each one to ExtractEngines, which creates
 * one instance of every concrete type that implements API_REPORT_INTERFACE and wraps it in a
 * ReportEngine. The manager keeps these engines in one list, guarded by a lock. GetReportInfos
 * reads that list to describe the reports on offer, and BuildAsync looks up an engine by ID and
 * hands the build to its builder. Clear empties the list so that a later load starts over.
 */
using lornerex;
using lornerex.App;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.Core.Engine
{
    /// <summary>
    /// Pairs the report info read when the engine was discovered with the builder type and the
    /// single builder instance. All info and build calls for that engine go through this one
    /// instance.
    /// </summary>
    class ReportEngine
    {
        /// <summary>
        /// 보고서 정보
        /// </summary>
        private ReportInfo reportInfo;

        /// <summary>
        /// 보고서 빌더 형식
        /// </summary>
        private Type builderType;

        /// <summary>
        /// 보고서 빌더 인터페이스
        /// </summary>
        private API_REPORT_INTERFACE builder;

        /// <summary>
        /// Set at discovery from GetReportInfo(null), so it holds the default-language info. The
        /// manager matches engine IDs against this value.
        /// </summary>
        public ReportInfo Info { get { return reportInfo; } set { reportInfo = value; } }

        public Type BuilderType { get { return builderType; } set { builderType = value; } }

        public API_REPORT_INTERFACE Builder { get { return builder; } set { builder = value; } }

        /// <summary>
        /// 보고서 정보를 반환합니다.
        /// </summary>
        /// <param name="language">언어 코드</param>
        /// <returns>보고서 정보</returns>
        public ReportInfo GetReportInfo(string language = null)
        {
            // Asks the builder again on every call instead of returning the stored Info, so the
            // result can differ by language.
            return Builder.GetReportInfo(language);
        }

        /// <summary>
        /// 보고서를 생성합니다.
        /// </summary>
        /// <param name="welmerioInterface">보고서 인터페이스</param>
        /// <param name="language">언어 코드</param>
        /// <param name="reportParams">보고서 매개변수</param>
        /// <param name="outputStream">출력 스트림</param>
        /// <param name="result">보고서 결과</param>
        /// <returns>비동기 작업 결과</returns>
        public async Task BuildAsync(API_WELMERIO_INTERFACE welmerioInterface, string language, List<ReportParam> reportParams, Stream outputStream, ReportResult result)
        {
            // Calls go straight to the shared builder instance, so concurrent builds on one engine
            // run against the same object.
            await Builder.Build(welmerioInterface, language, reportParams, outputStream, result);
        }
    }

    /// <summary>
    /// Keeps the discovered engines. Every read and write of the list happens under syncRoot, so
    /// loading, listing, building and clearing can run on different threads.
    /// </summary>
    class ReportEngineManager
    {
        private readonly List<ReportEngine> engines;
        private readonly object syncRoot = new object();

        public ReportEngineManager()
        {
            engines      = new List<ReportEngine>();
        }

        /// <summary>
        /// 보고서 정보를 추출해서 리스트에 추가합니다.
        /// </summary>
        /// <param name="assembly">추출할 어셈블리</param>
        public void ExtractEngines(Assembly assembly)
        {
            // When the assembly loads cleanly, only the first block runs. When GetTypes throws
            // ReflectionTypeLoadException, no engines have been added yet, and the second block
            // retries with the types that did load.
            try
            {
                var types = assembly.GetTypes();
                var found = new List<ReportEngine>();

                foreach (var type in types)
                {
                    // Takes only types that can be instantiated. Interfaces and abstract classes
                    // are skipped because Activator.CreateInstance would fail on them.
                    if (typeof(API_REPORT_INTERFACE).IsAssignableFrom(type) && !type.IsInterface && !type.IsAbstract)
                    {
                        try
                        {
                            // This needs a public parameterless constructor. If construction or
                            // GetReportInfo throws, the message is logged and only that type is
                            // skipped.
                            var instance = (API_REPORT_INTERFACE)Activator.CreateInstance(type);
                            var info = instance.GetReportInfo(null);

                            // A builder that returns null info is left out quietly, without a log
                            // line.
                            if (info != null)
                            {
                                found.Add(new ReportEngine
                                {
                                    Info = info,
                                    BuilderType = type,
                                    Builder = instance
                                });
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine($"보고서 엔진 인스턴스 생성 실패: {type.Name} - {e.Message}");
                        }
                    }
                }

                // Adds the whole batch in one locked step, so a reader sees either none or all of
                // an assembly's engines. There is no duplicate check, so extracting the same
                // assembly twice registers its engines twice.
                if (found.Count > 0)
                {
                    lock (syncRoot)
                    {
                        engines.AddRange(found);
                    }
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                var found = new List<ReportEngine>();
                // ex.Types has a null entry for each type that failed to load. The filter drops
                // them, and the types that did load go through the same checks as in the first
                // block.
                foreach (var type in ex.Types.Where(t => t != null))
                {
                    if (typeof(API_REPORT_INTERFACE).IsAssignableFrom(type) && !type.IsInterface && !type.IsAbstract)
                    {
                        try
                        {
                            var instance = (API_REPORT_INTERFACE)Activator.CreateInstance(type);
                            var info = instance.GetReportInfo(null);
                            if (info != null)
                            {
                                found.Add(new ReportEngine
                                {
                                    Info = info,
                                    BuilderType = type,
                                    Builder = instance
                                });
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine($"보고서 엔진 인스턴스 생성 실패: {type.Name} - {e.Message}");
                        }
                    }
                }

                if (found.Count > 0)
                {
                    lock (syncRoot)
                    {
                        engines.AddRange(found);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged, and the assembly adds no engines.
                Console.WriteLine($"어셈블리에서 보고서 엔진 추출 실패: {assembly.FullName} - {ex.Message}");
            }
        }

        /// <summary>
        /// 지정한 경로에서 어셈블리를 로드하고 보고서 엔진을 추출합니다.
        /// </summary>
        /// <param name="path">추출할 경로</param>
        /// <param name="pattern">어셈블리 파일 패턴</param>
        public void LoadEngines(string path, string pattern = "*.dll")
        {
            // A missing folder is logged and returns without error, leaving the current engine
            // list as it is.
            if (!Directory.Exists(path))
            {
                Console.WriteLine($"보고서 엔진 검색 경로가 존재하지 않습니다: {path}");
                return;
            }

            try
            {
                // Holds the file names, compared case-insensitively, of assemblies already in the
                // app domain. Dynamic assemblies are excluded because they have no file location,
                // and empty locations are dropped.
                var loadedNames = new HashSet<string>
                (
                    AppDomain.CurrentDomain.GetAssemblies()
                    .Where(i => !i.IsDynamic)
                    .Select(i => Path.GetFileName(i.Location))
                    .Where(i => !string.IsNullOrEmpty(i)),
                    StringComparer.OrdinalIgnoreCase
                );

                // Only the top level of the folder is searched, not its subfolders.
                foreach (var file in Directory.GetFiles(path, pattern, SearchOption.TopDirectoryOnly))
                {
                    try
                    {
                        var fileName = Path.GetFileName(file);

                        // The match is by file name only. For example, if Reports.dll is already
                        // loaded from the application folder, the Reports.dll in this folder is
                        // never loaded; engines come from the loaded copy instead.
                        if (!loadedNames.Contains(fileName))
                        {
                            Console.WriteLine($"보고서 엔진 발견됨! {fileName}");
                            var assembly = Assembly.LoadFrom(file);

                            ExtractEngines(assembly);
                            // Records the name so that any later file with the same name takes the
                            // already-loaded branch.
                            loadedNames.Add(fileName);
                        }
                        else
                        {
                            // Finds the loaded assembly with this file name, so engines in
                            // assemblies the host already references are still registered.
                            var assembly = AppDomain.CurrentDomain.GetAssemblies()
                                .FirstOrDefault(i => !i.IsDynamic && string.Equals(Path.GetFileName(i.Location), fileName, StringComparison.OrdinalIgnoreCase));

                            if (assembly != null)
                            {
                                ExtractEngines(assembly);
                            }
                        }
                    }
                    catch (BadImageFormatException)
                    {
                        Console.WriteLine($"유효하지 않은 보고서 엔진 파일입니다(잘못된 이미지 형식): {file}");
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        Console.WriteLine($"보고서 엔진 형식 로드 실패: {file} - {ex.Message}");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"보고서 엔진 파일 로드 실패: {file} - {ex.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"보고서 엔진 검색 중 오류 발생: {path} - {ex.Message}");
            }
        }

        /// <summary>
        /// 지원하는 보고서 엔진 정보 목록을 반환합니다.
        /// </summary>
        /// <param name="language">언어 코드(null인 경우 기본 언어)</param>
        /// <returns>언어별로 지원하는 보고서 엔진 정보 목록</returns>
        public List<ReportInfo> GetReportInfos(string language = null)
        {
            lock (syncRoot)
            {
                // Asks each builder for info in the requested language and hides any engine whose
                // info is marked Internal. The list is built inside the lock, and the caller gets
                // its own copy.
                return engines
                    .Select(e => e.GetReportInfo(language))
                    .Where(e => !e.Internal)
                    .ToList();
            }
        }

        /// <summary>
        /// 지정한 보고서 엔진 ID로 보고서를 생성합니다.
        /// </summary>
        /// <param name="engineID">보고서 엔진 ID</param>
        /// <param name="welmerioInterface">보고서 인터페이스</param>
        /// <param name="language">언어 코드</param>
        /// <param name="reportParams">보고서 매개변수</param>
        /// <param name="outputStream">출력 스트림</param>
        /// <param name="result">보고서 결과</param>
        /// <returns>비동기 작업 결과</returns>
        public async Task BuildAsync(string engineID, API_WELMERIO_INTERFACE welmerioInterface, string language, List<ReportParam> reportParams, Stream outputStream, ReportResult result)
        {
            // The arguments are checked in order, and the first failure throws. The result
            // argument is not checked here.
            if (string.IsNullOrWhiteSpace(engineID))
            {
                throw new ArgumentException("지원하지 않는 보고서 엔진 ID입니다.", nameof(engineID));
            }

            if (welmerioInterface == null)
            {
                throw new ArgumentNullException("지원하지 않는 보고서 엔신입니다.");
            }

            if (reportParams == null)
            {
                throw new ArgumentNullException("보고서 매개변수 값을 입력하세요.");
            }

            if (outputStream == null)
            {
                throw new ArgumentNullException("결과 스트림이 설정되지 않았습니다.");
            }

            ReportEngine engine;
            lock (syncRoot)
            {
                // Matches with string ==, which is ordinal and case-sensitive, against the
                // default-language ID. If two engines share an ID, the first one registered wins.
                engine = engines.FirstOrDefault(e => e.Info.ID == engineID);
            }

            if (engine == null)
            {
                throw new ArgumentException($"지원하지 않는 {engineID} 보고서 엔진입니다.");
            }

            // The build runs outside the lock, so a long report does not block listing, loading or
            // other builds.
            try
            {
                // Sets the engine info on the result before the build, so the builder can see it.
                result.ReportInfo = engine.Info;
                await engine.BuildAsync(welmerioInterface, language, reportParams, outputStream, result);
            }
            catch (Exception ex)
            {
                // Any failure, including one from the builder, is rethrown as
                // InvalidOperationException, with the original kept as the inner exception.
                throw new InvalidOperationException($"기본/보호 보고서 {engineID} 생성 중 오류 발생: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 기존에 추가된 보고서 리스트를 클리어합니다.
        /// </summary>
        public void Clear()
        {
            // Removes only the engines from the list. Assemblies that were loaded stay in the app
            // domain, so a later LoadEngines reaches them through the already-loaded branch.
            lock (syncRoot)
            {
                engines.Clear();
            }
        }
    }
}
