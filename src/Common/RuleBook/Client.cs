
/*
 * ECS component describing one participant: account and display names, bot flag and difficulty,
 * Elo rating, rank points, level, class name, character id, and a reference to a team Entity.
 * Reset, DifferForPack, == and Copy follow the field-by-field pattern of the sibling components,
 * and every comparison is exact. Team is the one field handled through an entity Id rather than
 * copied or compared directly.
 */
namespace Aftermath.Common.RuleBook {
	public sealed class Client : Aftermath.Common.ECS.IComponent {
		public string AccountName;
		public uint BotDifficulty;
		public int CharacterId;
		public string ClassName;
		public int EloRating;
		public bool IsBot;
		public int Level;
		public string Name;
		public int RankPoints;
		/// <summary>
		/// Reference to another entity. Both comparisons and Copy work from its Id, not from object
		/// identity.
		/// </summary>
		public Entity Team;
		
		public void Reset() {
			AccountName = default(string);
			BotDifficulty = default(uint);
			CharacterId = default(int);
			ClassName = default(string);
			EloRating = default(int);
			IsBot = default(bool);
			Level = default(int);
			Name = default(string);
			RankPoints = default(int);
			Team = default(Entity);
		}
		
		public static bool DifferForPack(Client c1, Client c2) {
			if (c1.AccountName != c2.AccountName) {
				return true;
			}
			if (c1.BotDifficulty != c2.BotDifficulty) {
				return true;
			}
			if (c1.CharacterId != c2.CharacterId) {
				return true;
			}
			if (c1.ClassName != c2.ClassName) {
				return true;
			}
			if (c1.EloRating != c2.EloRating) {
				return true;
			}
			if (c1.IsBot != c2.IsBot) {
				return true;
			}
			if (c1.Level != c2.Level) {
				return true;
			}
			if (c1.Name != c2.Name) {
				return true;
			}
			if (c1.RankPoints != c2.RankPoints) {
				return true;
			}
			// Null state is compared first so that Team.Id is read only when both teams exist.
			// After the eq3 != eq4 test, a false eq3 means both teams are non-null.
			bool eq3 = c1.Team == null;
			bool eq4 = c2.Team == null;
			if (eq3 != eq4) {
				return true;
			}
			if (!eq3 && c1.Team.Id != c2.Team.Id) {
				return true;
			}
			return false;
		}
		
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public override bool Equals(object obj) {
			return (obj is Client) && ((Client) obj) == this;
		}
		
		
		public static void Copy(TableSet from, TableSet to, uint id) {
			Client fromComponent = from[id].Client;
			if (fromComponent == null) {
				to[id].DelClient();
				return;
			}
			Client toComponent = to[id].Client;
			if (toComponent == null) {
				toComponent = to[id].AddClient();
			}
			toComponent.AccountName = fromComponent.AccountName;
			toComponent.BotDifficulty = fromComponent.BotDifficulty;
			toComponent.CharacterId = fromComponent.CharacterId;
			toComponent.ClassName = fromComponent.ClassName;
			toComponent.EloRating = fromComponent.EloRating;
			toComponent.IsBot = fromComponent.IsBot;
			toComponent.Level = fromComponent.Level;
			toComponent.Name = fromComponent.Name;
			toComponent.RankPoints = fromComponent.RankPoints;
			// The team is looked up again in the target set by Id, so the copy points at the
			// target set's entity with that Id rather than at the source set's object. A null team
			// stays null.
			toComponent.Team = fromComponent.Team == null ? (Entity) null : to[fromComponent.Team.Id];
		}

		public static bool operator ==(Client a, Client b) {
			if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) {
				return true;
			}
			if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) {
				return false;
			}
			if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) {
				return false;
			}
			if (a.AccountName != b.AccountName) {
				return false;
			}
			if (a.BotDifficulty != b.BotDifficulty) {
				return false;
			}
			if (a.CharacterId != b.CharacterId) {
				return false;
			}
			if (a.ClassName != b.ClassName) {
				return false;
			}
			if (a.EloRating != b.EloRating) {
				return false;
			}
			if (a.IsBot != b.IsBot) {
				return false;
			}
			if (a.Level != b.Level) {
				return false;
			}
			if (a.Name != b.Name) {
				return false;
			}
			if (a.RankPoints != b.RankPoints) {
				return false;
			}
			// Two null teams pass. Otherwise both teams must be present with the same Id, so
			// distinct Entity objects that share an Id count as equal.
			if (a.Team == null && b.Team != null) {
				return false;
			}
			if (a.Team != null && b.Team == null) {
				return false;
			}
			if (a.Team != null && b.Team != null && a.Team.Id != b.Team.Id) {
				return false;
			}
			return true;
		}

		public static bool operator !=(Client a, Client b) {
			return !(a == b);
		}
	}
}
