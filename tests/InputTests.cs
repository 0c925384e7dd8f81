// J03 key bindings: a changed binding is saved, loaded again after a restart, and then read from the keys.
using InControl;
using TABGInput;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class InputTests : EngineTest
    {
        [Fact]
        public void AReboundActionIsSavedLoadedAfterARestartAndReadsItsNewKey()
        {
            PlayerActions edited = PlayerActions.CreateWithDefaultBindings();
            edited.m_Interact.ClearBindings();
            edited.m_Interact.AddBinding(new KeyBindingSource(Key.E));
            edited.SaveBindings();
            PlayerPrefs.Save();

            Application.persistentDataPath = DataFolder;
            PlayerActions loaded = PlayerActions.CreateWithDefaultBindings();
            loaded.LoadBindings();

            Assert.Equal("E", PlayerActions.GetCurrentBinds(loaded.m_Interact));
            Input.Press(KeyCode.F);
            Assert.False(loaded.m_Interact.IsPressed);
            Input.Press(KeyCode.E);
            Assert.True(loaded.m_Interact.WasPressed);
        }
    }
}
