/*
 * Loads the menu with a JSON tuning file named by the LIVETUNE_CONFIG environment variable, then
 * checks the QualitySettings it applies. Also checks that the LT_Manager performance snapshot
 * starts only once the splash has been shown, and ends when the manager is deactivated.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LiveTuneTests : SceneTest
{
	/// <summary>
	/// The variable is set only while the menu loads. finally clears it even if loading throws, so
	/// later tests see no config.
	/// </summary>
	static void MenuWithConfig(string json) {
		string path = Path.Combine(Path.GetTempPath(), "livetune-test.json");
		File.WriteAllText(path, json);
		Environment.SetEnvironmentVariable("LIVETUNE_CONFIG", path);
		try {
			Menu();
		}
		finally {
			Environment.SetEnvironmentVariable("LIVETUNE_CONFIG", null);
		}
	}

	[Fact]
	public void TheTuningConfigurationSetsQualityAndTheSnapshotFollowsTheSplash() {
		// Flags may be given as JSON booleans or as "true"/"false" strings. shadowResolution 2
		// maps to Medium, and the "low" quality name sets a texture limit of 1.
		MenuWithConfig("{\"Quality_Name\": \"low\", \"anisotropicFiltering\": \"true\", \"antiAliasing\": true, \"shadows\": false, \"vSyncCount\": 1, \"shadowResolution\": 2}");
		Assert.Equal("low", LT_Manager.Instance.qualityText.text);
		Assert.Equal(AnisotropicFiltering.Enable, QualitySettings.anisotropicFiltering);
		Assert.Equal(2, QualitySettings.antiAliasing);
		Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.Equal(ShadowResolution.Medium, QualitySettings.shadowResolution);
		Assert.Equal(1, QualitySettings.masterTextureLimit);

		// Nothing is recorded before shownSplashOnce is set. After that, the first snapshot is
		// Menu_0 for 45 s, and each measurePerformance call starts the next numbered one.
		Scenes.Frames(3);
		Assert.DoesNotContain("snapshot started", log.ToString());
		ILDS.myInstance.shownSplashOnce = true;
		Scenes.Frames(3);
		Assert.Contains("snapshot started: Menu_0 for 45 s", log.ToString());
		Assert.DoesNotContain("Menu_1", log.ToString());
		LT_Manager.Instance.measurePerformance();
		Assert.Contains("Menu_1", log.ToString());
		LT_Manager.Instance.gameObject.SetActive(false);
		Assert.Contains("snapshot ended", log.ToString());
	}

	[Theory]
	[InlineData(null, AnisotropicFiltering.Disable, 0, ShadowQuality.Disable, ShadowResolution.Low, 2)]
	[InlineData("{\"Quality_Name\": \"high\", \"antiAliasing\": \"false\", \"shadows\": \"true\", \"shadowResolution\": 4}", AnisotropicFiltering.Disable, 0, ShadowQuality.All, ShadowResolution.VeryHigh, 0)]
	[InlineData("{\"Quality_Name\": \"Low\", \"anisotropicFiltering\": true, \"antiAliasing\": \"true\", \"shadowResolution\": 3}", AnisotropicFiltering.Enable, 2, ShadowQuality.Disable, ShadowResolution.High, 0)]
	public void EachSettingFollowsItsValue(string json, AnisotropicFiltering filtering, int antiAliasing, ShadowQuality shadows, ShadowResolution resolution, int textureLimit) {
		// Preset to VeryHigh so the no-config row shows the menu setting Low rather than keeping
		// the old value.
		QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
		if (json == null) {
			Menu();
		}
		else {
			MenuWithConfig(json);
		}
		Assert.Equal(filtering, QualitySettings.anisotropicFiltering);
		Assert.Equal(antiAliasing, QualitySettings.antiAliasing);
		Assert.Equal(shadows, QualitySettings.shadows);
		Assert.Equal(resolution, QualitySettings.shadowResolution);
		Assert.Equal(textureLimit, QualitySettings.masterTextureLimit);
	}
}
