/*
 * Declares the city ticket popup, which resolves with PlayNow or PlayLater. It has write-only city
 * name, city type, ticket uri, play-now button flag and bingo label flag, and takes a stars view
 * and a call that lays the stars out.
 */
using BB.Assets;
using BB.Features.City.Models;
using BB.Features.Stars.Views;

namespace BB.Features.CityTickets.Views
{
    public interface ICityTicketPopup : IContentViewWithResult<CityTicketResult>
    {
        string CityName { set; }
        
        bool ShowPlayNowButton { set; }
        
        CityType CityType { set; }
        
        bool SetBingoLabel { set; }
        
        string TicketUri { set; }

        void SetStarsView(IStarsView starsView);

        void SetStarsLayout();
    }
}
