/*
 * Analytics step within a flow: started, finished, or button clicked.
 */
namespace BB.Features.Chef.Infrastructure.Analytics; 

public enum ChefFlowAction
{
    Started,
    Finished,
    ButtonClicked,
}
