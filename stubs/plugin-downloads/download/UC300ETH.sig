Stand-in for the UC300ETH plugin file UC300ETH.sig for Mach4 from the plugin download server: a placeholder, unlike the prepacked one.
