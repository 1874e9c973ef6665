// The namespace ReportQueueWorker imports; it holds no type the worker uses.
namespace lornerex.NorvaBex.Interface.Config { }
