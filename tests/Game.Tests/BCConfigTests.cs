using Xunit;

namespace Game.Tests
{
    // BCConfig's state predicates and derived values.
    public class BCConfigTests
    {
        [Theory]
        [InlineData(GAME_STATE.LOBBY, false, false, false)]
        [InlineData(GAME_STATE.BATTLE, false, false, true)]
        [InlineData(GAME_STATE.DEMO, true, false, true)]
        [InlineData(GAME_STATE.TOURNAMENT, false, true, true)]
        public void GameStatePredicates(GAME_STATE state, bool demo, bool tournament, bool battle)
        {
            var config = new BCConfig { GameState = state };

            Assert.Equal((demo, tournament, battle), (config.DemoGameState(), config.TournamentGameState(), config.AllBattleGameState()));
        }

        [Fact]
        public void ClearGoesBackToTheLobbyState()
        {
            var config = new BCConfig { GameState = GAME_STATE.PK, CurrentMultipleShot = 3, CloseCurrentMinigameVỉew = () => { } };
            config.AddGunBulletSpeed(EnumGunSpeedSource.SKILL_SPEED, 100f);
            Assert.True(config.MinigameGameState());
            config.Clear();

            Assert.Equal((GAME_STATE.LOBBY, 1), (config.GameState, config.CurrentMultipleShot));
            Assert.False(config.MinigameGameState() || config.AllBattleGameState());
            Assert.Equal(config.M_Bullet_Delay_Origin, config.M_BulletDelay);
        }

        [Fact]
        public void BulletDelayShrinksWithEachSpeedSource()
        {
            var config = new BCConfig { M_Bullet_Delay_Origin = 0.2f };
            config.AddGunBulletSpeed(EnumGunSpeedSource.SKILL_SPEED, 50f);
            config.AddGunBulletSpeed(EnumGunSpeedSource.SKILL_SPEED, 100f);

            Assert.Equal(0.1f, config.M_BulletDelay, 5);
            config.RemoveGunBulletSpeed(EnumGunSpeedSource.SKILL_SPEED);
            Assert.Equal(0.2f, config.M_BulletDelay, 5);
        }

        [Theory]
        [InlineData("vn", "Đang xử lý dữ liệu")]
        [InlineData("en", "Processing data")]
        public void FirstLocalizeFollowsTheLanguage(string language, string expected)
        {
            var config = new BCConfig { M_Language = language };

            Assert.Equal(expected, config.GetFirstLocalize("ID_GUI_EXCUTING_DATA"));
            Assert.Equal("ID_UNKNOWN", config.GetFirstLocalize("ID_UNKNOWN"));
        }

        [Fact]
        public void GemStoreOpensOnlyWithAnEgtUrl()
        {
            BCConfig.Api.EGTUrl = "";
            Assert.False(BCConfig.HasOpenGem());
            BCConfig.Api.EGTUrl = "http://store/?a=1";
            Assert.True(BCConfig.HasOpenGem());
            Assert.Equal("http://store/?a=1&type=gem", BCConfig.GetEGTUrl("type=gem"));
        }
    }
}
