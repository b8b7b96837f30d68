using System;
using UnityEngine;
using Xunit;

public class LanguageTests : GameTest
{
    readonly string language = Environment.GetEnvironmentVariable("LANG");

    string StartIn(string lang, params string[] commands)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        return Start(0, commands);
    }

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("LANG", language);
        base.Dispose();
    }

    [Theory]
    [InlineData("de_DE.UTF-8", "Starten", 20f, -0.5f)]
    [InlineData("ko_KR.UTF-8", "시작", 22f, -2f)]
    [InlineData("pt_PT.UTF-8", "Iniciar", 30f, 0f)]
    [InlineData("sv_SE.UTF-8", "Start", 20f, -0.5f)]
    public void TheMenuIsInTheDevicesLanguageWithItsLabelStyle(string lang, string start, float size, float shift)
    {
        string shown = StartIn(lang, "show");
        Assert.Contains("button startButton: " + start, shown);
        SpriteText label = GameObject.Find("startButton").GetComponent<UIButton>().spriteText;
        Assert.Equal(size, label.characterSize);
        Assert.Equal(shift, label.transform.localPosition.y, 4);
    }

    [Fact]
    public void TextsFilledInPlayAreInTheDevicesLanguage()
    {
        string shown = StartIn("de_DE.UTF-8", "tap normalButton", "show");
        Assert.Contains("text roundText: Runde 1", shown);
        Assert.Matches("text windText: Windstärke: [0-9.]+ m/s", shown);
    }
}
