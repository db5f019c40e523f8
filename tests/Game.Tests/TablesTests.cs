/*
 * Static tables: a table reaches its holder through ResourceManager's static-data path, the CSV
 * reader and schema turn cells into typed row lists, and texts are looked up by id in the player's
 * language with line breaks and arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Table loading, the CSV reader and language texts, checked against the shipped tables. The one
/// exception is ShopHolder.csv, which the CSV test rewrites under GAME_DATA_PATH.
/// </summary>
public class TablesTests
{
    [Fact]
    public void ATableLoadsThroughTheStaticDataPathIntoItsHolder()
    {
        GameDriver.Run(() =>
        {
            // Reaching Login loads the tables into the HolderManager holders.
            GameDriver.StartToLogin();
            ShopContent gift = HolderManager.m_ShopHolder.GetStaticInfo(4001);
            Assert.Equal(new List<int> { 30, 5 }, gift.Price);
            Assert.Equal((byte)eShopType.ShopTypeGIFT, gift.ShopType);
            Assert.Equal(3, gift.GetItem.Count);
            Assert.Equal(new List<int> { 48000007, 10 }, gift.GetItem[1].list);
            // ExtraItem of row 4001 parses to an empty list.
            Assert.Empty(gift.ExtraItem);
            Assert.Equal("gift_4001", gift.Icon);

            // The same request ResourceManager.StartDownload makes, answered at once.
            FileStreamHolder asset = null;
            LoadHelp.LoadObject("ShopHolder", "resources/staticdata/ShopHolder.unity3d", UnityEngine.ThreadPriority.High,
                (string interim, UnityEngine.Object loaded) => { asset = loaded as FileStreamHolder; }, true);
            ShopHolder holder = new ShopHolder();
            holder.Init(asset.content);
            // A holder built by hand from the same asset yields as many rows as the one
            // HolderManager loaded.
            Assert.Equal(HolderManager.m_ShopHolder.GetDict().Count, holder.GetDict().Count);
            Assert.Equal(new List<int> { 41900102, 300 }, holder.GetStaticInfo(4001).GetItem[0].list);
        });
    }

    [Fact]
    public void TheCsvReaderKeepsQuotedCellsAndSkipsBlankLines()
    {
        GameDriver.Run(() =>
        {
            string dir = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            string csv = Path.Combine(dir, "ShopHolder.csv");
            // The blank second line, and a quoted Icon cell with a comma, doubled quotes and a raw
            // newline, exercise the reader's edge cases.
            File.WriteAllText(csv,
                "Key,Name,PriceType,Price,ShopType,GetItem,ExtraItem,Icon,Describe,LianxiangPayarg,SamsangPayarg\r\n"
                + "\r\n"
                + "7001,12,1,6;1,7,10102|10103;2,48000007;5,\"gift, \"\"big\"\"\nbox\",0,,x\r\n");

            FileStreamHolder table = Common.LoadLocalCSV(csv, "ShopHolder");
            // The blank line produces no row, so content holds only the 7001 row.
            Assert.Single(table.content);
            ShopHolder holder = new ShopHolder();
            holder.Init(table.content);
            ShopContent row = holder.GetStaticInfo(7001);
            Assert.Equal(12, row.Name);
            Assert.Equal(new List<int> { 6, 1 }, row.Price);
            // In GetItem, "|" separates entries and ";" separates numbers, so "10102|10103;2"
            // gives [10102] and [10103, 2].
            Assert.Equal(new List<int> { 10102 }, row.GetItem[0].list);
            Assert.Equal(new List<int> { 10103, 2 }, row.GetItem[1].list);
            Assert.Equal(new List<int> { 48000007, 5 }, row.ExtraItem);
            Assert.Equal("gift, \"big\"\nbox", row.Icon);
            // The empty LianxiangPayarg cell does not shift columns, so SamsangPayarg still gets
            // "x".
            Assert.Equal("x", row.SamsangPayarg);

            // A missing CSV file returns null.
            Assert.Null(Common.LoadLocalCSV(Path.Combine(dir, "NoSuchHolder.csv"), "NoSuchHolder"));
        });
    }

    [Fact]
    public void TextsFollowTheLanguageWithLineBreaksAndArguments()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            // On a zh-CN device the first start sets SimpleChinese.
            StartIn("zh-CN");
            Assert.Equal(eLanguageType.SimpleChinese, SingletonObject<CGameConfig>.GetInst().LanguageType);
            Assert.Equal("英雄礼包", Common.GetText(4900020));
            Assert.Equal("两位英雄\n立即加入", Common.GetText(4900021));

            SingletonObject<CGameConfig>.GetInst().ChangeLanguage(eLanguageType.English);
            Assert.Equal("Two heroes\njoin you at once", Common.GetText(4900021));
            // Passing false returns the line break as a space.
            Assert.Equal("Two heroes join you at once", Common.GetText(4900021, false));
            Assert.Equal("Spend 400 diamonds to unlock Hero 4?", Common.GetTextS(2000019, 400, Common.GetText(2100104)));
            // A missing argument is left empty, and an argument with no placeholder is ignored; an
            // unknown id gives the empty string.
            Assert.Equal("Spend 400 diamonds to unlock ?", Common.GetTextS(2000019, 400));
            Assert.Equal("Tap to close", Common.GetTextS(2000006, 1));
            Assert.Equal(string.Empty, Common.GetText(999999999));

            SingletonObject<CGameConfig>.GetInst().ChangeLanguage(eLanguageType.TraditionalChinese);
            Assert.Equal("英雄禮包", Common.GetText(4900020));
        });
        GameDriver.Fresh(() =>
        {
            // The second start, on a ko-KR device, keeps the saved TraditionalChinese instead of
            // following the device.
            StartIn("ko-KR");
            Assert.Equal(eLanguageType.TraditionalChinese, SingletonObject<CGameConfig>.GetInst().LanguageType);
            Assert.Equal("兩位英雄\n立即加入", Common.GetText(4900021));
        });
    }

    /// <summary>Starts the game on a device whose interface language is culture, to Login or, at
    /// the first start, to the language choice.</summary>
    private static void StartIn(string culture)
    {
        CultureInfo before = CultureInfo.CurrentUICulture;
        // The finally block restores the UI culture even when the start or the wait throws, so
        // later tests see the old culture.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            GameDriver.Start();
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Login || SingletonObject<ChangeLanguageMediator>.GetInst().IsOpen);
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
        }
    }
}
