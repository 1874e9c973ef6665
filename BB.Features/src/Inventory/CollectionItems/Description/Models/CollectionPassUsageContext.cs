using BB.Features.CollectionPass.Common.Models;

namespace BB.Features.Inventory.CollectionItems.Description.Models
{
    /// <summary>
    /// Класс не является POCO-объектом и его нужно рассматривать
    /// как мутабельный контекст с состоянием.
    /// Он указывает на текущее состояние использования пропуска, описывает состояния,
    /// также позволяет выполнять в рамках текущего состояния нужные действия
    /// </summary>
    internal class CollectionPassUsageContext
    {
        /// <summary>
        /// Set only through SetApplyResult. A null value means the apply did not succeed.
        /// </summary>
        public ApplyCollectionPassResultModel ApplyResult { get; private set; }
        public bool IsCollectionPassInUse { get; private set; }

        public bool IsApplySucceed => ApplyResult != null;
        /// <summary>
        /// Once confirmed it stays true, because nothing in this class resets it.
        /// </summary>
        public bool IsUserConfirmUsePass { get; private set; }

        /// <summary>
        /// Start and Stop only toggle the in-use flag. They do not touch the apply result or the
        /// confirmation.
        /// </summary>
        public void Start()
        {
            IsCollectionPassInUse = true;
        }

        public void Stop()
        {
            IsCollectionPassInUse = false;
        }

        public void SetApplyResult(ApplyCollectionPassResultModel resultModel)
        {
            ApplyResult = resultModel;
        }

        public void ConfirmUse()
        {
            IsUserConfirmUsePass = true;
        }
    }
}
