Stand-in for the UC400ETH plugin file UC400ETH.sig for Mach4 from the plugin download server: a placeholder, unlike the prepacked one.
