// Namespaces imported by MapDetail, MissionBoard (Serializers) and ItemHero (StateMachine); nothing in them is used.
namespace Serializers { static class Unused { } }
namespace StateMachine { static class Unused { } }
