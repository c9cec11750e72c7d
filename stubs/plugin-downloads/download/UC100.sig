Stand-in for the UC100 plugin file UC100.sig for Mach4 from the plugin download server: a placeholder, unlike the prepacked one.
