using UnityEngine;
using Xunit;

public class JobTests {
	[Fact]
	public void ResetStartsTheRunAfreshWithTheChosenHorsesFullHealth() {
		StaticVariables.HorseID = 4;
		StaticVariables.mScore = 1234;
		StaticVariables.mHealth = -10;
		StaticVariables.game_Pause = true;
		StaticVariables.reset();
		Assert.Equal(0, StaticVariables.mScore);
		Assert.Equal(50f, StaticVariables.mHealth);
		Assert.Equal(1f, Time.timeScale);
	}
}
