/*
 * Handles a driver's archived state and runs its evaluation calculation. EvaluateDriver begins a
 * transaction on the caller's connection and loads the stored evaluation, or creates a new one. It
 * then passes that single DriverEvaluation through CalculateOverview, ValidateDeclaration and
 * ResolveMessageContexts in that order, each filling part of it, before saving and committing. Any
 * exception rolls the transaction back and is rethrown. SetDriverArchived opens and owns its own
 * connection and triggers the backlog only after its transaction has committed.
 */
namespace lornerex.NorvaBex.Core
{
    using System.Collections.Generic;
    using System.Linq;
    using lornerex.MishmashDB;
    using lornerex.NorvaBex.API.Interface;
    using lornerex.NorvaBex.Reports;

    internal partial class CalculationTriggers
    {

        /// <summary>
        /// Sets or clears the archived state of a driver.
        /// </summary>
        public async global::System.Threading.Tasks.Task SetDriverArchived(
              string driverID,
              bool archived)
        {
            // The connection is created and disposed here, so the transaction below lives only
            // inside this block.
            using (mmConnection connection = await database.OpenConnectionAsync())
            {
                await connection.BeginTransactionAsync();

                // Only metadata is loaded, and it is saved back with MetadataOnly, so other driver
                // data is not rewritten.
                Driver driver = await database.DriverLoadMetadataOnly(connection, driverID);

                if (driver == null)
                {
                    // An unknown driver throws before anything is changed or committed.
                    throw new global::System.Exception(Strings.DriverNotFoundStart() + driverID + Strings.DriverNotFoundEnd());
                }

                driver.Archived = archived;
                // Clearing the flag resets the time to DateTime.MinValue, which stands for no
                // archive time.
                driver.ArchivedTime = archived ? global::System.DateTime.UtcNow : global::System.DateTime.MinValue;

                await database.DriverSaveAsync(connection, driver, mmSaveOptions.MetadataOnly);

                await connection.CommitAsync();
            }

            // This runs after the commit and after the connection is disposed, so the triggered
            // work sees the saved archived state.
            await backlog.GetTriggers().TriggerDriverAsync(driverID);
        }

        /// <summary>
        /// Starts evaluation calculation completion on a driver.
        /// </summary>
        public async global::System.Threading.Tasks.Task EvaluateDriver(
              mmConnection connection,
              string driverID)
        {
            // The caller owns the connection; this method owns the transaction and always ends it,
            // either by commit or by rollback.
            await connection.BeginTransactionAsync();

            try
            {
                DriverEvaluation evaluation = null;

                //
                // Prepare evaluation
                //
                evaluation = (await database.DriverLoadEvaluationMetadata(connection, driverID))
                    ?? new DriverEvaluation();

                //
                // Update evaluation data
                //
                evaluation.Time = global::System.DateTime.UtcNow;
                evaluation.State = DriverEvaluationState.Evaluating;
                evaluation.EvaluationVersion = 24;

                // The order matters: ResolveMessageContexts reads
                // evaluation.RegulationEvaluations, so it runs after the steps that build up the
                // evaluation.
                await CalculateOverview(connection, driverID, evaluation);

                //
                // Validate the declared regulations of the driver
                //
                await ValidateDeclaration(connection, driverID, evaluation);

                //
                // Attach the message contexts to the evaluated regulations
                //
                await ResolveMessageContexts(connection, driverID, evaluation);

                await database.DriverSaveEvaluationComplete(connection, driverID, evaluation);

                await connection.CommitAsync();

                evaluation = null;
            }
            catch (global::System.Exception)
            {
                // Failures from any step, including a missing driver during validation, undo all
                // changes of this evaluation before the exception is rethrown.
                await connection.RollbackAsync();

                throw;
            }
        }

        /// <summary>
        /// Calculates the overview for the driver.
        /// </summary>
        async global::System.Threading.Tasks.Task CalculateOverview(
            mmConnection connection,
            string driverID,
            DriverEvaluation evaluation)
        {
            DriverEvaluationOverview overview = new DriverEvaluationOverview();

            // The overview is initialized from the evaluation before the card values are applied.
            InitializeOverview(evaluation, overview);

            //
            // Update overview
            //
            var evaluationCards = await database.DriverLoadCards(connection, driverID);

            // Keeps running maxima across all cards: with downloads on the 3rd and the 9th, the
            // 9th is kept. With no cards, the initialized values stay.
            foreach (var card in evaluationCards)
            {
                if (card.LastCardDownload > overview.LastCardDownload)
                {
                    overview.LastCardDownload = card.LastCardDownload;
                }

                if (card.CardInformations.CardExpiry > overview.CardExpiry)
                {
                    overview.CardExpiry = card.CardInformations.CardExpiry;
                }
            }

            // The whole overview is replaced on the evaluation, not merged with the one that was
            // there before.
            evaluation.Overview = overview;
        }

        /// <summary>
        /// Loads the declaration source and validates the regulations of the driver.
        /// </summary>
        async global::System.Threading.Tasks.Task ValidateDeclaration(
            mmConnection connection,
            string driverID,
            DriverEvaluation evaluation)
        {
            // The fixed type and name produce the Identity used as the lookup key for the
            // declaration source.
            DriverDataSourceIdentification declareSearchIdentification = new DriverDataSourceIdentification()
            {
                SourceType = DriverDataSourceType.Declaration,
                SourceName = "VALIDATIONS_REGULATION_CHECK",
            };

            //
            // Get the data source
            //
            DriverDataSource declareDataSource = await database.DriverLoadDataSourceData(
                connection, 
                driverID, 
                declareSearchIdentification.Identity);

            //
            // When the data sources was found
            //
            if (declareDataSource != null)
            {
                //
                // Get driver with documents
                //
                Driver driver = await database.DriverLoadWithDocuments(connection, driverID);

                // A driver that is missing here throws, and EvaluateDriver turns that into a
                // rollback.
                if (driver == null)
                {
                    throw new global::System.Exception("cˈüûüçü⨚쏔촭D튉ꘋ蹆솃趻횐站ȓВѰѷϐ");
                }

                // The company is always the one given by the database's own CompanyID.
                Company company = await database.CompanyLoad(connection, database.CompanyID);

                // Without a declaration source this whole block is skipped, and the evaluation
                // keeps its regulation results unchanged.
                List<DriverRegulation> driverRegulations = DeclareParser.PerformValidation(driver, company);
                
                reporter.PerformValidationRegulation(driver, declareDataSource, evaluation, driverRegulations);
            }

        }

        /// <summary>
        /// Resolves the message contexts for the evaluated regulations.
        /// </summary>
        async global::System.Threading.Tasks.Task ResolveMessageContexts(
            mmConnection connection,
            string driverID,
            DriverEvaluation evaluation)
        {
            if (evaluation == null)
            {
                return;
            }

            DriverEvaluationContext dataContext = await database.DriverLoadEvaluationContextMetadata(connection, driverID);

            // With no stored context, every message below falls back to a new default context.
            if (dataContext == null)
            {
                dataContext = new DriverEvaluationContext();
            }
            
            // ToDictionary throws on two stored messages with the same Identity, which aborts the
            // evaluation.
            Dictionary<string, MessageContext> dataContextResolution = dataContext.Messages.ToDictionary(e => e.Identity);

            //
            // Load the evaluation context for any evaluations
            // executed by this calculation.
            //
            foreach (DriverRegulationEvaluation driverRegulationEvaluation in evaluation.RegulationEvaluations)
            {
                foreach (Message message in driverRegulationEvaluation.Messages)
                {
                    // A message whose Identity was stored before reuses that context, keeping its
                    // state and comment. Otherwise it gets a new context marked Present.
                    message.REF_Context = (dataContextResolution.TryGetValue(message.Identity, out var value))
                        ? value
                        : new MessageContext() { Identity = message.Identity, State = MessageState.Present, Comment = "Uhczfqrqcfm Rkflz Slfo Uo." };
                }
            }

        }
    }
}
