/*
 * Turns one chat message into render data. It builds a line of text from a badge symbol, a turn-in
 * symbol, the user name and the message, then lays it out through the glyph block providers. It
 * then walks the laid-out lines: for each line it records colour runs (user name colour, then
 * message colour) as start indexes, counts and colours. It also collects smiley, turn-in and badge
 * view models from the custom glyphs it finds. BuildViewModel must run before TextBounds or any of
 * the public arrays and collections are read, and each call replaces all of them.
 */
using System.Collections.Generic;
using System.Text;
using BB.Features.Chat.Emoticons;
using BB.Features.Chat.Messages.Views.GlyphMap;
using BB.Features.Chat.Messenger;
using Monosyne;
using Monosyne.Glyph;
using Monosyne.Renderers;
using BB.Features.CustomGlyph;

namespace BB.Features.Chat.Messages
{
    public class MessageViewModel
    {
	    /// <summary>
	    /// Static, so one creator is shared by the providers of every instance.
	    /// </summary>
	    private static readonly GlyphBlockCreator GlyphBlockCreator = new GlyphBlockCreator();
	    /// <summary>
	    /// Holds a single 0 and is shared as the StartIndexes entry of every single-run line in
	    /// every instance, so it must never be written to.
	    /// </summary>
	    private static readonly int[] ZeroOffset = new int[1];

		private readonly int _emoticonsLimit;

		private readonly RenderGlyphBlockProvider _renderGlyphBlockProvider;
	    private readonly GlyphBlockProvider _glyphBlockProvider;
		private readonly CustomTtfGlyphMap _glyphMap;
		private readonly IGlyphMapSymbolsMapper _glyphMapSymbolsMapper;

	    private GlyphBlock _glyphBlock;
	    private int _fontSize;

		public readonly int Width;
        public readonly MessageModel Model;

	    public int SymbolsCount;
		public int[][] StartIndexes;
		public int[][] Counts;
		public Color[][] Colors;
		public IReadOnlyCollection<SmileyViewModel> Smilies;
		public IReadOnlyCollection<TurnInLevelViewModel> TurnInLevels;
		public IReadOnlyCollection<AchievementBadgeViewModel> AchievementBadges;
		public bool Highlight;

	    public MessageViewModel(MessageModel model, CustomTtfGlyphMap glyphMap, IGlyphMapSymbolsMapper glyphMapSymbolsMapper, Size bounds, int emoticonsLimit)
	    {
		    Model = model;
            _glyphMap = glyphMap;
		    _glyphMapSymbolsMapper = glyphMapSymbolsMapper;
		    _emoticonsLimit = emoticonsLimit;
		    _glyphBlockProvider = new GlyphBlockProvider(MarkUpCollection.DefaultMarkup[1], new GlyphBlockJustifier(), GlyphBlockCreator, TokenizerCollection.DefaultTokenizer[0]);
		    _renderGlyphBlockProvider = new RenderGlyphBlockProvider(_glyphBlockProvider)	    ;
			_glyphBlockProvider.GlyphMap = glyphMap;
		    _glyphBlockProvider.Bounds = bounds;
		    // Width keeps the full bounds width, which MessageTextNode uses as the width of the
		    // highlight background rather than the text width.
		    Width = bounds.Width;
		}

	    /// <summary>
	    /// Fetched from the provider on each read rather than stored, and BuildViewModel reads it
	    /// once per line in both of its loops.
	    /// </summary>
	    public RenderGlyphBlock RenderGlyphBlock => _renderGlyphBlockProvider.GetRenderGlyphBlock();

	    /// <summary>
	    /// Throws until BuildViewModel has set _glyphBlock.
	    /// </summary>
	    public SizeF TextBounds => _glyphBlock.Bounds;

	    public void BuildViewModel(bool emoticonsEnabled, int fontSize)
	    {
		    // _fontSize starts at 0, so the first call enters here for any nonzero size. Setting
		    // Size changes the glyph map passed in, which affects every other holder of that map.
		    // Clearing Text means the assignment below is a change even when the new string equals
		    // the old one.
		    if (_fontSize != fontSize)
		    {
			    _fontSize = fontSize;
			    _glyphMap.Size = fontSize;
			    _glyphBlockProvider.Text = string.Empty;
		    }

			// Both symbols are prepended unconditionally; the mapper turns each glyph model into a
			// single character of the custom glyph map.
			char achievementBadgeSymbol = _glyphMapSymbolsMapper.GetSymbol(new AchievementBadgeGlyphModel(Model.AchievementBadge));
		    char turnInSymbol = _glyphMapSymbolsMapper.GetSymbol(new TurnInGlyphModel(Model.TurnInLevel));

		    var textBuilder = new StringBuilder();

		    textBuilder.Append(achievementBadgeSymbol);
		    textBuilder.Append(turnInSymbol);
		    textBuilder.Append(Model.UserName);
		    // nameLength counts characters: the two symbols plus the user name, so "Bob" gives 5,
		    // and the ": " separator falls into the message colour run.
		    var nameLength = textBuilder.Length;
		    textBuilder.AppendFormat(": {0}", emoticonsEnabled ? Model.MessageWithEncodedSmilies : Model.Message);

		    _glyphBlockProvider.Text = textBuilder.ToString();

		    _glyphBlock = _glyphBlockProvider.GetGlyphBlock();

		    // Example: lines of 30 and 20 render glyphs give SymbolsCount 50.
		    int lineCount = RenderGlyphBlock.RenderGlyphLines.Length;

		    SymbolsCount = 0;
		    for (int i = 0; i < lineCount; i++)
		    {
			    SymbolsCount += RenderGlyphBlock.RenderGlyphLines[i].RenderGlyphs.Length;
		    }

		    StartIndexes = new int[lineCount][];
		    Counts = new int[lineCount][];
		    Colors = new Color[lineCount][];
		    // The emoticons limit is only the starting capacity; the list grows past it if more
		    // smilies are found.
		    var smilies = new List<SmileyViewModel>(_emoticonsLimit);
		    var turnInLevels = new List<TurnInLevelViewModel>(1);
		    var achievementBadges = new List<AchievementBadgeViewModel>(1);

		    // positions holds how many glyphs of each colour run are still unassigned.
		    // CalculateColors consumes them line by line, and modelIndex, carried across lines,
		    // marks the current run.
		    var colors = new [] {Model.UserNameColor, Model.MessageColor};
		    var positions = new [] {nameLength, SymbolsCount - nameLength};
		    int modelIndex = 0;

		    for (int lineIndex = 0; lineIndex < lineCount; lineIndex++)
		    {
			    Monosyne.Glyph.Glyph[] glyphs = _glyphBlock.GlyphsLines[lineIndex].Glyphs;
			    Monosyne.Graphics.RenderQuad[] renderGlyphLine = RenderGlyphBlock.RenderGlyphLines[lineIndex].RenderGlyphs;

			    // Colour runs need only the render quads, while custom glyphs pair each glyph with
			    // the render quad at the same index in its line.
			    modelIndex = CalculateColors(renderGlyphLine, positions, colors, modelIndex, lineIndex);

			    FindCustomGlyphs(glyphs, renderGlyphLine, smilies, turnInLevels, achievementBadges);
		    }

		    Smilies = smilies;
		    TurnInLevels = turnInLevels;
		    AchievementBadges = achievementBadges;
	    }

		private int CalculateColors(Monosyne.Graphics.RenderQuad[] renderGlyphLine, int[] positions, Color[] colors, int modelIndex,
			int index)
		{
			if (renderGlyphLine.Length <= positions[modelIndex])
			{
				StartIndexes[index] = ZeroOffset;
				Counts[index] = new int[] { renderGlyphLine.Length };
				Colors[index] = new[] { colors[modelIndex] };
				positions[modelIndex] -= renderGlyphLine.Length;
				// When a run ends exactly at the line end, the next line starts with the next run.
				if (positions[modelIndex] == 0)
				{
					modelIndex++;
				}
			}
			else
			{
				int firstCount = positions[modelIndex];
				int secondCount = renderGlyphLine.Length - firstCount;
				StartIndexes[index] = new[] { 0, firstCount };
				Counts[index] = new[] { firstCount, secondCount };
				// Array elements are evaluated left to right, so the first colour uses the current
				// run and the second the run after the increment.
				Colors[index] = new[] { colors[modelIndex++], colors[modelIndex] };

				// The second run's remaining count is reduced by what this line has already used.
				positions[modelIndex] -= secondCount;
			}

			return modelIndex;
		}

		/// <summary>
		/// For each glyph whose id the mapper knows, creates a view model at the top-left corner
		/// (X1, Y1) of the render quad with the same index, sized by the glyph's width and height.
		/// Glyphs that are not custom, or are of another custom type, add nothing.
		/// </summary>
		private void FindCustomGlyphs(Monosyne.Glyph.Glyph[] glyphs, Monosyne.Graphics.RenderQuad[] renderGlyphLine, List<SmileyViewModel> smilies,
			List<TurnInLevelViewModel> turnInLevels, List<AchievementBadgeViewModel> achievementBadges)
		{
			for (int symIndex = 0; symIndex < glyphs.Length; symIndex++)
			{
				Monosyne.Glyph.Glyph glyph = glyphs[symIndex];
				GlyphModelBase customGlyphModel;
				if (_glyphMapSymbolsMapper.TryGetModel((char) glyph.Id, out customGlyphModel))
				{
					Monosyne.Graphics.RenderQuad renderQuad = renderGlyphLine[symIndex];

					// The continue statements stop at the first matching type, so each glyph lands
					// in at most one list.
					var smileyModel = customGlyphModel as SmileyGlyphModel;
					if (smileyModel != null)
					{
						smilies.Add(new SmileyViewModel(smileyModel.Id, new Vector2D(renderQuad.X1, renderQuad.Y1),
							new Size(glyph.Width, glyph.Height)));
						continue;
					}

					var turnInLevelModel = customGlyphModel as TurnInGlyphModel;
					if (turnInLevelModel != null)
					{
						turnInLevels.Add(new TurnInLevelViewModel(turnInLevelModel.Level, new Vector2D(renderQuad.X1, renderQuad.Y1),
							new Size(glyph.Width, glyph.Height)));
						continue;
					}

					var achievementBadgeModel = customGlyphModel as AchievementBadgeGlyphModel;
					if (achievementBadgeModel != null)
					{
						achievementBadges.Add(new AchievementBadgeViewModel(achievementBadgeModel.Badge, new Vector2D(renderQuad.X1, renderQuad.Y1),
							new Size(glyph.Width, glyph.Height)));
						continue;
					}
				}
			}
		}
    }
}
