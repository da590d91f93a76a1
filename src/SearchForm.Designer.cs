using BrightIdeasSoftware;

internal sealed partial class SearchForm
{
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        MainTabs = new TabControl { Dock = DockStyle.Fill };
        SearchTab = new TabPage("Search");
        FilterTab = new TabPage("Criteria");
        ResultsList = new ObjectListView { Dock = DockStyle.Fill };
        FileNameColumn = new OLVColumn { Text = "Level", Width = 120, AspectGetter = hit => Path.GetFileName(((SearchHit)hit).GetFile()) };
        PathColumn = new OLVColumn { Text = "Path", Width = 300, AspectGetter = hit => ((SearchHit)hit).GetFile() };
        resultsMenu = new ContextMenuStrip(components);
        resultsMenuItem1 = new ToolStripMenuItem("Open");
        resultsMenuItem2 = new ToolStripMenuItem("Show replays");
        SearchButton = new Button { Text = "Search", Dock = DockStyle.Top };
        listsLayout = new TableLayoutPanel { ColumnCount = 1, Dock = DockStyle.Right, Width = 180 };
        fileListLabel = Caption("Files");
        fileListView = new ObjectListView { Dock = DockStyle.Fill };
        folderListLabel = Caption("Folders");
        folderListView = new ObjectListView { Dock = DockStyle.Fill };
        filterFlowPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        compareFilter = new FilterControl { Size = new Size(400, 30) };
        patternLayout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true };
        searchLayout = new TableLayoutPanel { ColumnCount = 4, AutoSize = true };
        StatusBar = new StatusStrip();
        StatusLabel = new ToolStripStatusLabel();
        ProgressBar = new ToolStripProgressBar();
        SuspendLayout();

        ResultsList.Columns.AddRange(new ColumnHeader[] { FileNameColumn, PathColumn });
        ResultsList.ContextMenuStrip = resultsMenu;
        ResultsList.ItemActivate += OpenSelectedClick;
        resultsMenu.Items.AddRange(new ToolStripItem[] { resultsMenuItem1, resultsMenuItem2 });
        resultsMenuItem1.Click += OpenSelectedClick;
        resultsMenuItem2.Click += (sender, e) => ShowReplays(viewerHolder.GetOrCreate());
        SearchButton.Click += SearchButtonClick;
        listsLayout.Controls.AddRange(new Control[] { fileListLabel, fileListView, folderListLabel, folderListView });
        SearchTab.Controls.AddRange(new Control[] { ResultsList, listsLayout, SearchButton });

        compareFilter.yesOption.Text = "With replays";
        compareFilter.noOption.Text = "Without replays";
        compareFilter.anyOption.Text = "All";
        compareFilter.anyOption.Checked = true;
        Pattern(patternLabel1 = Caption("File name"), patternBox1 = new TextBox());
        Pattern(patternLabel2 = Caption("Level name"), patternBox2 = new TextBox());
        Pattern(patternLabel3 = Caption("Graphics"), patternBox3 = new TextBox());
        Pattern(patternLabel4 = Caption("Ground"), patternBox4 = new TextBox());
        Pattern(patternLabel5 = Caption("Sky"), patternBox5 = new TextBox());
        Pattern(patternLabel6 = Caption("Best-time names"), patternBox6 = new TextBox());
        Pattern(filesPatternLabel = Caption("Files"), filesPatternBox = new TextBox());

        Row(ModifiedFromLabel = Caption("Modified"), fromDatePicker = new DateTimePicker { Width = 220 }, toDateLabel = Caption("to"), toDatePicker = new DateTimePicker { Width = 220 });
        fromDatePicker.Value = fromDatePicker.MinDate;
        toDatePicker.Value = toDatePicker.MaxDate;
        Row(MinSizeLabel = Caption("Size (KB)"), MinSizeBox = new ParsedDoubleSetting(), Caption("to"), MaxSizeBox = Maximum());
        Row(SingleTotalLabel = Caption("Single total"), MinSingleTotalBox = new TextBox(), singleTotalToLabel = Caption("to"), MaxSingleTotalBox = new TextBox());
        Row(multiTotalLabel = Caption("Multi total"), MinMultiTotalBox = new TextBox(), multiTotalToLabel = Caption("to"), MaxMultiTotalBox = new TextBox());
        Row(rowLabel1 = Caption("Polygons"), minBox1 = new ParsedDoubleSetting(), separatorLabel1 = Caption("to"), maxBox1 = Maximum());
        Row(rowLabel2 = Caption("Vertices"), minBox2 = new ParsedDoubleSetting(), separatorLabel2 = Caption("to"), maxBox2 = Maximum());
        Row(rowLabel3 = Caption("Grass polygons"), minBox3 = new ParsedDoubleSetting(), separatorLabel3 = Caption("to"), maxBox3 = Maximum());
        Row(rowLabel4 = Caption("Grass vertices"), minBox4 = new ParsedDoubleSetting(), separatorLabel4 = Caption("to"), maxBox4 = Maximum());
        Row(rowLabel5 = Caption("Apples"), minBox5 = new ParsedDoubleSetting(), separatorLabel5 = Caption("to"), maxBox5 = Maximum());
        Row(rowLabel17 = Caption("Apples, kind 0"), minBox17 = new ParsedDoubleSetting(), separatorLabel17 = Caption("to"), maxBox17 = Maximum());
        Row(rowLabel6 = Caption("Apples, kind 1"), minBox6 = new ParsedDoubleSetting(), separatorLabel6 = Caption("to"), maxBox6 = Maximum());
        Row(rowLabel7 = Caption("Apples, kind 2"), minBox7 = new ParsedDoubleSetting(), separatorLabel7 = Caption("to"), maxBox7 = Maximum());
        Row(rowLabel8 = Caption("Apples, kind 3"), minBox8 = new ParsedDoubleSetting(), separatorLabel8 = Caption("to"), maxBox8 = Maximum());
        Row(rowLabel9 = Caption("Apples, kind 4"), minBox9 = new ParsedDoubleSetting(), separatorLabel9 = Caption("to"), maxBox9 = Maximum());
        Row(rowLabel10 = Caption("Pictures"), minBox10 = new ParsedDoubleSetting(), separatorLabel10 = Caption("to"), maxBox10 = Maximum());
        Row(rowLabel11 = Caption("Objects"), minBox11 = new ParsedDoubleSetting(), separatorLabel11 = Caption("to"), maxBox11 = Maximum());
        Row(rowLabel12 = Caption("Killers"), minBox12 = new ParsedDoubleSetting(), separatorLabel12 = Caption("to"), maxBox12 = Maximum());
        Row(rowLabel13 = Caption("Flowers"), minBox13 = new ParsedDoubleSetting(), separatorLabel13 = Caption("to"), maxBox13 = Maximum());
        Row(rowLabel14 = Caption("Ground polygons"), minBox14 = new ParsedDoubleSetting(), separatorLabel14 = Caption("to"), maxBox14 = Maximum());
        Row(rowLabel15 = Caption("Ground vertices"), minBox15 = new ParsedDoubleSetting(), separatorLabel15 = Caption("to"), maxBox15 = Maximum());
        filterFlowPanel.Controls.AddRange(new Control[] { compareFilter, patternLayout, searchLayout });
        FilterTab.Controls.Add(filterFlowPanel);

        MainTabs.TabPages.AddRange(new[] { SearchTab, FilterTab });
        StatusBar.Items.AddRange(new ToolStripItem[] { ProgressBar, StatusLabel });
        Controls.Add(MainTabs);
        Controls.Add(StatusBar);
        ClientSize = new Size(640, 480);
        Text = "Level manager";
        ResumeLayout(false);
        PerformLayout();

        Label Caption(string text) => new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
        ParsedDoubleSetting Maximum() => new ParsedDoubleSetting { Value = 10000 };
        void Pattern(Label label, TextBox box)
        {
            box.Width = 200;
            patternLayout.Controls.AddRange(new Control[] { label, box });
        }
        void Row(Label label, Control min, Label separator, Control max) => searchLayout.Controls.AddRange(new[] { label, min, separator, max });
    }
}
