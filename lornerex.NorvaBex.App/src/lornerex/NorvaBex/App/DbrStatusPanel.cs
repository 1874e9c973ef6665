/*
 * Shows a live tree of card readers and of the DBR companies with their background downloads,
 * vehicles, vehicle data and cards, above a log pane that is filtered by the clicked node. Start
 * creates a log reader and builds the tree. Each Animate pass reads new log messages and rebuilds
 * the whole tree when one of them is a send-request message with one of the listed texts. Stop
 * drops the reader, so polling ends. RefreshTree attaches each model object to its node as data,
 * and Tree_DrawNode and Tree_NodeClick later read that data to pick colors, markers and the log
 * filter.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.Core.Services;
using lornerex.NorvaBex.Core.Services.DBRIII;
using SkiaSharp;

namespace lornerex.NorvaBex.App;

internal class DbrStatusPanel:uiObject
{
	private static readonly bbLoc locTitle=new(nameof(ToString),"DBR serveris a databáze",bbLocalizationPriority.Default,"DBR server and database");
	private static readonly bbLoc locBackgroundTask=new("ToolStripMenuItem_Click_DBR","Úloha na pozadí 25s",bbLocalizationPriority.Default,"Background Task 25s");
	private static readonly bbLoc locBackgroundDownload=new("ToolStripMenuItem_Click_DBR","Download na pozadí",bbLocalizationPriority.Default,"Background Download");
	private static readonly bbLoc locRequests=new(nameof(ToString),"Požadavky",bbLocalizationPriority.Default,"Requests");
	private static readonly bbLoc locCardData=new("DownloadState","Data karet",bbLocalizationPriority.Default,"Driver card data");
	private static readonly bbLoc locIgnored=new(nameof(ToString),"Ignorován",bbLocalizationPriority.Default,"Ignored");
	/// <summary>
	/// Shared by every panel instance; each drawing step sets Style and Color right before use, so
	/// no earlier setting carries over.
	/// </summary>
	private static readonly SKPaint paint=new(){IsAntialias=true};
	/// <summary>
	/// Reused for each triangle marker and reset before every use, so shapes from earlier nodes are
	/// not drawn again.
	/// </summary>
	private static readonly SKPath path=new();

	private readonly bbDBRIII_ths dbr;
	private bbAppLogReader? logReader;
	/// <summary>
	/// Set only between Start and Stop; RefreshTree does nothing while it is false.
	/// </summary>
	private bool active;
	private uiText? cardWarning;
	private uiTree? tree;
	private uiLog? log;

	public DbrStatusPanel(string? c=null,uiStyle? g=null) : base(c,g)
	{
		dbr=bbgServices.Current.DBR;
		InitializeLayout();
	}

	public void Start()
	{
		active=true;
		// A fresh reader per Start, so messages are read only through this reader from here on.
		logReader=new bbAppLogReader(bbApp.Log,false);
		RefreshTree();
	}

	public void Stop()
	{
		logReader=null;
		active=false;
	}

	public override void Animate(uiAnimationContext ac)
	{
		base.Animate(ac);

		// Null before Start and after Stop, which turns the rest of the per-frame work off.
		if(logReader==null)return;
		List<bbAppLogMessage> c=logReader.ReadMessages();

		if(c.Count==0)return;

		// Collects whether any message in the batch qualifies, so several matching messages cause
		// only one rebuild.
		bool g=false;

		foreach(bbAppLogMessage n in c)
		{
			if(n.MessageType==bbAppLogMessage.enType.bbdbc_SendRequest &&
				(n.Message==nameof(ToString)||n.Message=="bc"||n.Message=="uiOT_Clear"||n.Message=="uiOT_Add" || n.Message=="ToolStripMenuItem_Click_DBR"))g=true;
		}

		if(g)RefreshTree();

		// Visibility is rechecked every frame that has messages, so the banner hides once a
		// company card reader appears.
		if(cardWarning!=null)cardWarning.IsVisible=!HasCompanyCardReader;
	}

	bool HasCompanyCardReader
	{
		// True when the card service reports at least one company card reader name.
		get{return bbgServices.Current.Cards.GetFirstCompanyCardReaderName()!=null;}
	}


	void InitializeLayout()
	{
		Setup.Layout_Margin_Stretch();

		// The banner shows locTitle; its visibility is driven from Animate by the
		// company-card-reader check.
		cardWarning=Add<uiText>(static c =>
		{
			c.Setup.Layout_Dock_Top().Width_Fit().Height_Content().Text(locTitle)
				.Padding("4")
				.ColorBackground(SKColors.LightGoldenrodYellow)
				.ColorForeground(SKColor.Parse("#202020"));
		});

		log=Add<uiLog>(static c =>
		{
			c.Setup.Layout_Dock_Bottom().Width_Fit().Height("200");
		});

		// Docked bottom after the log, so it sits between the log and the tree that fills the
		// rest.
		Add<uiSplitter>(static c => c.Setup.Layout_Dock_Bottom());

		tree=Add<uiTree>(SetupTree);
	}

	protected override void OnLocChanged()
	{
		base.OnLocChanged();
		// The banner keeps a copy of the text, so it has to be set again when the language
		// changes; the tree captions are rebuilt for the same reason.
		cardWarning?.Setup.Text(locTitle.GetText());
		RefreshTree();
	}

	public void RefreshTree()
	{
		// Also skips when the layout has not created the tree yet.
		if(!active || tree==null) return;

		// The tree is cleared and rebuilt in full each time, so node state does not carry over.
		// BeginUpdate with EndUpdate in finally brackets the rebuild even when a service call
		// throws.
		tree.BeginUpdate();

		try
		{
			tree.Root.Clear();

			List<bbgCardReader> il=bbgServices.Current.Cards.GetReaders();

			bbDBRIIIFirma_ths[] f=dbr.FirmyGet();

			uiTreeNode root=tree.Root.AddNode("readers",locBackgroundTask.GetText(),null);

			foreach(bbgCardReader r in il)
			{
				string companyName="-";

				// The loop never breaks, so if several companies match, the last one's name wins.
				// Empty card numbers never match, which leaves "-".
				foreach(bbDBRIIIFirma_ths firm in f)
				{
					if(!string.IsNullOrEmpty(firm.CompanyCardNumber) &&
					   firm.CompanyCardNumber==r.CardChipSerialNumber)
					{
						companyName=firm.Name;
					}
				}

				string caption=$"{r.ReaderName} | {r.CardType} | {r.CardChipSerialNumber} | {companyName}";

				root.AddNode("reader_"+r.ReaderName,caption,new CardReaderNode(r,companyName));
			}

			// The DBR service object itself is the node data; a click on it filters the log to its
			// Progress.
			var  db=tree.Root.AddNode("dbr","DBR",dbr);

			foreach(bbDBRIIIFirma_ths fm in f) AddFirma(db,fm);
		}
		finally
		{
			tree.EndUpdate();
		}
	}

	void AddFirma(uiTreeNode c,bbDBRIIIFirma_ths g)
	{
		var  dbn2=c.AddNode("firma_"+g.ID_DBRIII_FIRMA,g.Name,g);

		// Dispatcher companies get only their own node, with no download, vehicle or card
		// children.
		if(g.Mode==bbDBRIIICompanyMode.Dispatcher) return;


		var  requests=dbn2.AddNode("downloader_"+g.ID_DBRIII_FIRMA,locBackgroundDownload.GetText(),g.Downloader);

		foreach(bbDBRIIIVozidlo_ths r in g.Downloader.GetRequests())
		{
			// Example: Index 5 and Refresh 12 produce "0005 012 | " followed by the display time
			// and the download state.
			string str=$"{r.Index:D4} {r.Refresh:D3} | {bbApp.Loc.ToDisplayTime(r.LastActivity):HH:mm:ss}  {r.DownloadState.State}";
			requests.AddNode($"request_{g.ID_DBRIII_FIRMA}_{r.Index}",str,r);
		}

		var  vehicles=dbn2.AddNode("vehicles_"+g.ID_DBRIII_FIRMA,locRequests.GetText(),new GroupNode(g,GroupNode.enKind.Vehicles));

		foreach(bbDBRIIIVozidlo_ths v in g.VozidlaGet())
		{
			// Builds a column-like caption: a zero-padded index, the registration padded on the
			// left to 7 characters, then connection state and both driver names padded with dots
			// to 20 and 28 characters. After these come T, a "-" or "+" from DRIVERCARD_IGNORE,
			// the errors and refresh counts, the time, and either the ignored label or ValueState.
			System.Text.StringBuilder sb=new System.Text.StringBuilder();

			sb.Append(v.Index.ToString("D4")); sb.Append(" ");

			sb.Append(v.RZ.PadLeft(7,' '));

			sb.Append(" ");
			sb.Append(v.ConnectionState.ToString().PadRight(20,'.'));

			sb.Append(' ');
			sb.Append(v.DriverName.PadRight(28,'.'));

			sb.Append(' ');
			sb.Append(v.CoDriverName.PadRight(28,'.'));

			sb.Append($" T={v.PROTOCOL_T0_T1}");

			sb.Append(v.DRIVERCARD_IGNORE ? " -" : " +");

			sb.Append($" E{v.ERRORS:D4} R{v.Refresh:D3}");

			sb.Append($" | {bbApp.Loc.ToDisplayTime(v.LastActivity):HH:mm:ss} ");

			sb.Append(v.IGNORE ? locIgnored.GetText() : v.ValueState);

			var  dbnv2=vehicles.AddNode($"vehicle_{g.ID_DBRIII_FIRMA}_{v.Index}",sb.ToString(),v);

			foreach(bbDBRIIIVozidloData_ths d in v.GetData())
			{
				string subnode=$"{d.PERIOD} | {d.FILENAME}";

				dbnv2.AddNode("data_"+d.ID_DBRIII_VOZIDLO_DATA,subnode,d);
			}
		}

		var  cards=dbn2.AddNode("cards_"+g.ID_DBRIII_FIRMA,locCardData.GetText(),new GroupNode(g,GroupNode.enKind.Cards));

		foreach(bbDBRIIIKarta_ths k in g.KartyGet())
		{
			// Null card number or driver becomes empty before padding. Example: a null number
			// shows as 16 dots.
			string[] parts=[
				(k.CISLOKARTY??"").PadLeft(16,'.')," | ",(k.RIDIC??"").PadRight(40,'.'),$"D={k.LAST_CARD_DOWNLOAD:yyyy-MM-dd}",$" N={k.NEXT_CARD_DOWNLOAD:yyyy-MM-dd}"
			];

			string caption=string.Concat(parts);

			cards.AddNode("card_"+k.ID_DBRIII_KARTA,caption,k);
		}
	}

	/// <summary>
	/// Draws up to two markers before the caption, moving CurrentX past each one, so their order
	/// decides where the text starts.
	/// </summary>
	void Tree_DrawNode(object?sender,DrawNodeEventArgs c)
	{
		object? g=c.Data;

		SKColor?icol=null;

		bool isbegincolor=false;

		if(g is bbDBRIIIFirma_ths frm)
		{
			icol=SKColor_Download(frm.DataState);

			// Dispatcher companies always get a sky-blue square, whatever their data state.
			isbegincolor=frm.Mode==bbDBRIIICompanyMode.Dispatcher;
		}
		else if(g is GroupNode cnk)
		{
			icol=cnk.Kind==GroupNode.enKind.Vehicles ? SKColor_Download(cnk.Firma.DataStateVozidla) : SKColor_Download(cnk.Firma.DataStateKarty);
		}
		else if(g is bbDBRIIIVozidlo_ths voz)
		{
			icol=SKColor_Download(voz.DataState);
		}
		else if(g is bbDBRIIIKarta_ths kar)
		{
			icol=SKColor_Download(kar.DataState);
		}
		else if(g is bbDBRIIIVozidloData_ths vod)
		{
			icol=vod.DOWNLOADED ? SKColors.Green : vod.IGNORE ? SKColors.SkyBlue : SKColors.Orange;
		}

		if(icol!=null)
		{
			// The square side is 35% of the row height. Example: height 20 gives a 7-pixel square,
			// offset 0.7 from CurrentX and centered vertically, then the cursor moves 11.2.
			float r=c.Bounds.Height*0.35f;

			float x1=c.CurrentX+r*0.1f;

			float y1=c.Bounds.MidY-r/2;

			var  bc=isbegincolor ? SKColors.SkyBlue : icol.Value;

			paint.Style=SKPaintStyle.Fill;
			paint.Color=bc;
			c.Canvas.DrawRoundRect(x1,y1,r,r,2,2,paint);

			c.SkipX(r*1.6f);
		}

		bbDBRIIISystemState? system=null;

		// Companies show a triangle only in DataUpload mode and only when not Disconnected;
		// downloaders show one for any state.
		if(g is bbDBRIIIFirma_ths frm2 && frm2.Mode==bbDBRIIICompanyMode.DataUpload && frm2.SystemState!=bbDBRIIISystemState.Disconnected)system=frm2.SystemState;
		else if(g is bbDBRIIIDownloader_ths dnl) system=dnl.SystemState;

		if(system!=null)
		{
			// Triangle side 38% of the height; with height 20 it is 7.6 wide, and the cursor then
			// moves 11.4.
			float r2=c.Bounds.Height*0.38f;

			float x2=c.CurrentX;

			float y2=c.Bounds.MidY-r2/2;

			// Error draws orange; any other state that reaches here draws red.
			SKColor sc=system.Value==bbDBRIIISystemState.Error ? SKColors.Orange : SKColors.Red;

			paint.Style=SKPaintStyle.Fill;
			paint.Color=sc;

			path.Reset();
			path.MoveTo(x2,y2+r2);
			path.LineTo(x2+r2/2,y2);
			path.LineTo(x2+r2,y2+r2);
			path.Close();

			c.Canvas.DrawPath(path,paint);

			c.SkipX(r2*1.5f);
		}

		SKColor col=SKColor_Ds(g);

		c.DrawText(c.Node.Caption,col);
	}

	/// <summary>
	/// Maps a data state to a marker color; states not listed fall back to gray.
	/// </summary>
	static SKColor SKColor_Download(bbDBRIIIDataState c)
	{
		return c switch
		{
			bbDBRIIIDataState.Downloaded=> SKColors.Green,
			bbDBRIIIDataState.Waiting=> SKColors.Orange,
			bbDBRIIIDataState.Error=> SKColors.Red,
			_=> SKColors.Gray,
		};
	}

	/// <summary>
	/// Picks the caption color from the node data; other data kinds, including group and reader
	/// nodes, get gray.
	/// </summary>
	static SKColor SKColor_Ds(object? c)
	{
		if(c is bbDBRIIIFirma_ths f)
		{
			// Either server in Error wins over any Warning or Connecting state on the other.
			if(f.DBR00==bbDBRIIIServerState.Error || f.DBR01==bbDBRIIIServerState.Error)return SKColors.Red;
			if(f.DBR00==bbDBRIIIServerState.Warning || f.DBR00==bbDBRIIIServerState.Connecting ||
				f.DBR01==bbDBRIIIServerState.Warning || f.DBR01==bbDBRIIIServerState.Connecting)return SKColors.Orange;
			return SKColor.Parse("#000000");
		}

		if(c is bbDBRIIIVozidlo_ths v)
		{
			if(!v.IGNORE)return SKColor.Parse("#000000");
			return SKColors.SkyBlue;
		}

		if(c is bbDBRIIIKarta_ths k)
		{
			if(k.IGNORE)return SKColors.SkyBlue;
			if(k.DataState==bbDBRIIIDataState.Error)return SKColors.Red;
			if(k.DataState==bbDBRIIIDataState.Waiting)return SKColors.Orange;
			// An overdue next download turns an otherwise healthy card yellow-green.
			if(k.NEXT_CARD_DOWNLOAD<DateTime.UtcNow)return SKColors.YellowGreen;
			return SKColors.Green;
		}

		if(c is bbDBRIIIVozidloData_ths vd)
		{
			if(vd.IGNORE)return SKColors.SkyBlue;
			if(vd.DOWNLOADED)return SKColors.Green;
			return SKColors.Orange;
		}

		return SKColor.Parse("#808080");
	}

	public object? SelectedData
	{
		get{return tree?.SelectedNode?.Data;}
	}

	public void SetLogFilter(bbAppLogBase_ths? c)
	{
		// Does nothing before the layout has created the log.
		if(log==null)return;

		if(c==null)
		{
			log.ClearFilter();
			return;
		}

		log.SetFilterSource(c);
	}

	/// <summary>
	/// Each DBR item filters the log to its own Progress, or to that of the company that owns it;
	/// any other node clears the filter.
	/// </summary>
	void Tree_NodeClick(object?sender,TreeNodeClickEventArgs c)
	{
		object? g=c.Data;

		if(g is bbDBRIII_ths dbn)SetLogFilter(dbn.Progress);
		else if(g is bbDBRIIIFirma_ths fma)SetLogFilter(fma.Progress);
		else if(g is bbDBRIIIDownloader_ths dlr)SetLogFilter(dlr.Progress);
		else if(g is bbDBRIIIVozidlo_ths vzd)SetLogFilter(vzd.Firma.Progress);
		else if(g is bbDBRIIIKarta_ths krt)SetLogFilter(krt.Firma.Progress);
		else if(g is bbDBRIIIVozidloData_ths vda)SetLogFilter(vda.Vozidlo.Firma.Progress);
		else SetLogFilter(null);
	}

	void SetupTree(uiTree c)
	{
		c.Setup.Layout_Dock_Fill();

		c.DrawNode+=Tree_DrawNode;

		c.NodeClick+=Tree_NodeClick;
	}

	/// <summary>
	/// Tree data for a reader row, keeping the matched company name next to the reader.
	/// </summary>
	private sealed class CardReaderNode(bbgCardReader reader,string companyName)
	{
		public bbgCardReader Reader=>reader;
		public string CompanyName=>companyName;
	}

	/// <summary>
	/// Marks the vehicle or card group of a company, so the drawing code can choose which company
	/// data state to color by.
	/// </summary>
	private sealed class GroupNode(bbDBRIIIFirma_ths firma,GroupNode.enKind kind)
	{
		public bbDBRIIIFirma_ths Firma=>firma;
		public enKind Kind=>kind;

		public enum enKind { Vehicles, Cards }
	}
}
