/*
 * Writes a nickname into the required Text and colours it by the character's relation to the
 * player.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Aftermath.Client.GamePlay.Views
{
    [RequireComponent(typeof(Text))]
    public sealed class CharacterNicknameView : MonoBehaviour
    {
        [SerializeField] private Color _enemyColor;
        [SerializeField] private Color _allyColor;
        [SerializeField] private Color _playerColor;

        private Text _nicknameTextField;

        private void Awake ()
        {
            _nicknameTextField = GetComponent<Text>();
        }

        public void SetNickname(string nickname, bool isPlayer, bool isEnemy)
        {
            _nicknameTextField.text = nickname;

            // The enemy flag wins even when isPlayer is also true; otherwise the player colour or
            // the ally colour applies.
            if (isEnemy)
            {
                _nicknameTextField.color = _enemyColor;
            }
            else
            {
                _nicknameTextField.color = isPlayer ? _playerColor : _allyColor;
            }
        }
    }
}
