/*
 * Checks that the shown texts follow the LANG environment variable read at start. Each test sets
 * it before launching, and Dispose restores the value captured when the test object was built, so
 * later tests see the original language.
 */
using System;
using UnityEngine;
using Xunit;

public class LanguageTests : GameTest
{
    /// <summary>
    /// Captured per test instance, before any test changes it.
    /// </summary>
    readonly string language = Environment.GetEnvironmentVariable("LANG");

    string StartIn(string lang, params string[] commands)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        return Start(commands);
    }

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("LANG", language);
        base.Dispose();
    }

    [Theory]
    [InlineData("de_DE.UTF-8", "Starten", "Zurückkehren", 20f, -0.5f)]
    [InlineData("ko_KR.UTF-8", "시작", "돌아가기", 22f, -2f)]
    [InlineData("pt_PT.UTF-8", "Iniciar", "Retornar", 30f, 0f)]
    [InlineData("sv_SE.UTF-8", "Start", "Return", 20f, -0.5f)]
    public void TheTextsAreInTheDevicesLanguageWithItsLabelStyle(string lang, string start, string back, float size, float shift)
    {
        // Set once for all three scenes because every Start or StartPaid reads it again. Scene 0
        // checks startButton and the paid scenes 1 and 2 check returnButton, each with the
        // language's character size and vertical label shift.
        Environment.SetEnvironmentVariable("LANG", lang);
        foreach (int scene in new[] { 0, 1, 2 })
        {
            string shown = scene == 0 ? Start("show") : StartPaid(scene, "show");
            string button = scene == 0 ? "startButton" : "returnButton";
            Assert.Contains($"button {button}: {(scene == 0 ? start : back)}", shown);
            SpriteText label = GameObject.Find(button).GetComponent<UIButton>().spriteText;
            Assert.Equal(size, label.characterSize);
            Assert.Equal(shift, label.transform.localPosition.y, 4);
        }
    }

    [Fact]
    public void TextsFilledInPlayAreInTheDevicesLanguage()
    {
        string shown = StartIn("de_DE.UTF-8", "tap normalButton", "show");
        Assert.Contains("text roundText: Runde 1", shown);
        // The wind value changes from run to run, so it is matched by pattern.
        Assert.Matches("text windText: Windstärke: [0-9.]+ m/s", shown);
    }
}
