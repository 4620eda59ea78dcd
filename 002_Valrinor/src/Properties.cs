using System.Runtime.CompilerServices;

// The Kakao facade (its own assembly) calls the broker, Async and the internal result members;
// the tests switch to the simulated broker.
[assembly: InternalsVisibleTo("ValrinorSDKKakao")]
[assembly: InternalsVisibleTo("Valrinor.Tests")]
[assembly: InternalsVisibleTo("ValrinorSDKKakao.Tests")]
